/*
 * Serves a booking mask with data from an online accounting service: most loads and saves go
 * straight to a FibuClientService, counting of open items to an OposClientService, and stored
 * documents to a DocumentClient. The lookup dictionaries are filled by Init, ReloadKonten and
 * ReloadWirtschaftsgueter, and the display and find methods only read them. Until those calls have
 * run, the display and find methods return "! id !" strings or 0. The CheckLoad methods fill
 * per-id caches lazily and ask the service only for ids not yet cached. Comment collections are
 * cached per fiscal year and search date, and loads and saves copy changed comments into the other
 * cached collections of the same year.
 */
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.UStVA;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Holds Mandant and Wirtschaftsjahr through the base class and keeps all caches in plain
	/// dictionaries with no locking around them.
	/// </summary>
	internal sealed class BuchungManagement : BuchungBaseManagement
	{

		#region private

		/// <summary>
		/// Set only by Init; while it is null, the display and find methods for tax keys fall back
		/// to "! id !" or 0.
		/// </summary>
		private Dictionary<long, Steuerschluessel> steuerschluesselById;
		/// <summary>
		/// Keyed by id; the value pairs the number (Key) with the description (Value), which the
		/// display methods choose between.
		/// </summary>
		private Dictionary<long, KeyValuePair<long, string>> kostenstelleNrBez;
		private Dictionary<long, KeyValuePair<long, string>> kostentraegerNrBez;
		/// <summary>
		/// Filled and replaced as a whole by ReloadWirtschaftsgueter.
		/// </summary>
		private Dictionary<long, KeyValuePair<long, string>> wirtschaftsgueterNrBez;
		/// <summary>
		/// This and the two dictionaries below are replaced as a whole by ReloadKonten; SearchKonto
		/// reads all three without a null check, so it needs all three loaded.
		/// </summary>
		private Dictionary<long, SachkontoSimple> sachkonten;
		private Dictionary<long, PersonenkontoSimple> debitoren;
		private Dictionary<long, PersonenkontoSimple> kreditoren;
		private bool hasVerrechnungskonten;
		/// <summary>
		/// Full Konto objects by id, filled by CheckLoadKonten and emptied whenever ReloadKonten
		/// replaces any of the simple account lists.
		/// </summary>
		private readonly Dictionary<long, Konto> checkLoadedKonten;
		private readonly Dictionary<long, Mandant> checkLoadedMandanten;
		/// <summary>
		/// Fiscal years per Mandant id, shared by FindWirtschaftsjahr and
		/// CheckLoadWirtschaftsjahre; no method here removes entries.
		/// </summary>
		private readonly Dictionary<long, List<Wirtschaftsjahr>> checkLoadedMandantenWirtschaftsjahre;
		private readonly Dictionary<long, DrariRia.Land> checkLoadedLaender;
		/// <summary>
		/// Rates by date for each currency code; the key comparer makes "usd" and "USD" share one
		/// entry.
		/// </summary>
		private readonly Dictionary<string, SortedDictionary<DateTime, decimal>> checkLoadedEuroUmrechnungen;
		private readonly Dictionary<long, Steuerschluessel> checkLoadedSteuerschluessel;
		/// <summary>
		/// Key id 0 stands for calls made without a fiscal year, whose collection is then bound to
		/// the Mandant.
		/// </summary>
		private Dictionary<(long wjId, BuchungSearchDates buSearchDate), GliederungKontoKommentarCollection> checkLoadedKommentare;
		/// <summary>
		/// Only stored and returned by ActiveFirmaId; nothing in this class reads it otherwise.
		/// </summary>
		private long activeFirmaId;

		private FibuClientService fibuService;
		private OposClientService oposService;
		private DocumentClient documentServiceClient;
		/// <summary>
		/// Recomputed whenever Wirtschaftsjahr is set; false when there is no fiscal year.
		/// </summary>
		private bool isFibuMaskeAktiv;
		private IDataFactory dataFactory;
		private BuchungMaskeSettings maskeSettings;
		private DateTime zeitraumBis;
		/// <summary>
		/// Handed to every BuchungMaskeManagement that CreateMaskeManagement builds.
		/// </summary>
		private readonly Action<InformStatusse, BuchungBilanz> informKAM;
		/// <summary>
		/// Null until IstTHLizenz is first read, then holds the service answer for the life of this
		/// object.
		/// </summary>
		private bool? istTHLizenz;

		#endregion

		/// <summary>
		/// Ereignis kommt von den Einstellungen, da der Benutzer sie speichert.
		/// </summary>
		internal event PropertyChangedEventHandler MaskeSettingsPropertyChanged;

		/// <summary>
		/// The mandant must not be null, since its Id is read for the mask settings; the settings
		/// are loaded once here and their change events are re-raised through
		/// MaskeSettingsPropertyChanged.
		/// </summary>
		internal BuchungManagement(FibuClientService fibuService, OposClientService oposService, DocumentClient documentServiceClient, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, Action<InformStatusse, BuchungBilanz> informKAM)
			: base(mandant, wirtschaftsjahr)
		{
			this.fibuService = fibuService ?? throw new ArgumentNullException(nameof(fibuService));
			this.oposService = oposService ?? throw new ArgumentNullException(nameof(oposService));
			this.documentServiceClient = documentServiceClient ?? throw new ArgumentNullException(nameof(documentServiceClient));
			this.informKAM = informKAM ?? throw new ArgumentNullException(nameof(informKAM));

			this.checkLoadedKonten = new Dictionary<long, Konto>();
			this.checkLoadedMandanten = new Dictionary<long, Mandant>();
			this.checkLoadedMandantenWirtschaftsjahre = new Dictionary<long, List<Wirtschaftsjahr>>();
			this.checkLoadedLaender = new Dictionary<long, DrariRia.Land>();
			this.checkLoadedEuroUmrechnungen = new Dictionary<string, SortedDictionary<DateTime, decimal>>(StringComparer.OrdinalIgnoreCase);
			this.checkLoadedSteuerschluessel = new Dictionary<long, Steuerschluessel>();
			this.checkLoadedKommentare = new Dictionary<(long, BuchungSearchDates), GliederungKontoKommentarCollection>();

			// Reads the fiscal year the base constructor stored; the setter below is not used
			// here, so the flag is computed directly.
			isFibuMaskeAktiv = Wirtschaftsjahr != null && FibuService.IsFibuMaskeAktiv(Wirtschaftsjahr.Id);
			maskeSettings = FibuService.LoadMaskeSettings(mandant.Id);
			// Subscribes once for the life of this object; the handler re-raises the event with
			// this manager as sender.
			maskeSettings.PropertyChanged += maskeSettings_PropertyChanged;
		}

		/// <summary>
		/// The service is asked only on the first read; later license changes are not seen by this
		/// instance.
		/// </summary>
		public bool IstTHLizenz
		{
			get
			{
				if (!istTHLizenz.HasValue)
				{
					// The assignment stores the answer and yields it in one step, so the next read
					// takes the else branch.
					return (istTHLizenz = FibuService.IstTHLizenz()).Value;
				}
				else
				{
					return istTHLizenz.Value;
				}
			}
		}

		internal long ActiveFirmaId
		{
			get { return activeFirmaId; }
			set { activeFirmaId = value; }
		}

		#region Properties

		/// <summary>
		/// Hides the base property so that setting a year also recomputes isFibuMaskeAktiv; a set
		/// through a reference typed as the base class calls only the base setter and leaves the
		/// flag unchanged.
		/// </summary>
		public new Wirtschaftsjahr Wirtschaftsjahr
		{
			get { return base.Wirtschaftsjahr; }
			internal set
			{
				base.Wirtschaftsjahr = value;
				// A null year gives false without a service call.
				isFibuMaskeAktiv = (value == null ? false : FibuService.IsFibuMaskeAktiv(value.Id));
			}
		}

		public override bool IsFibuMaskeAktiv
		{
			get { return isFibuMaskeAktiv; }
		}

		/// <summary>
		/// Created on first access for the FibuEingabe scenario with the service environment; later
		/// reads return the same instance.
		/// </summary>
		public override IDataFactory DataFactory
		{
			get
			{
				if (dataFactory == null)
				{
					IApplicationModel model = new DefaultApplicationModel(ApplicationScenario.FibuEingabe);
					dataFactory = new OnlineDataFactory(model, fibuService.Environment);
				}

				return dataFactory;
			}
		}

		public override BuchungMaskeSettings MaskeSettings
		{
			get { return maskeSettings; }
		}

		/// <summary>
		/// Setting the value it already holds raises no change notification.
		/// </summary>
		public override DateTime ZeitraumBis
		{
			get
			{
				return zeitraumBis;
			}
			set
			{
				if (zeitraumBis != value)
				{
					zeitraumBis = value;
					OnZeitraumBisChanged(EventArgs.Empty);
				}
			}
		}

		#endregion Properties

		#region Internal Properties

		internal FibuClientService FibuService
		{
			get { return fibuService; }
		}

		internal OposClientService OposService
		{
			get { return oposService; }
		}

		public override bool HasVerrechnungskonten
		{
			get { return hasVerrechnungskonten; }
		}

		internal Dictionary<long, Steuerschluessel> SteuerschluesselById
		{
			get { return steuerschluesselById; }
		}

		internal Dictionary<long, KeyValuePair<long, string>> KostenstelleNrBez
		{
			get { return kostenstelleNrBez; }
		}

		internal Dictionary<long, KeyValuePair<long, string>> KostentraegerNrBez
		{
			get { return kostentraegerNrBez; }
		}

		internal Dictionary<long, KeyValuePair<long, string>> WirtschaftsgueterNrBez
		{
			get { return wirtschaftsgueterNrBez; }
		}

		internal Dictionary<long, SachkontoSimple> Sachkonten
		{
			get { return sachkonten; }
		}

		internal Dictionary<long, PersonenkontoSimple> Debitoren
		{
			get { return debitoren; }
		}

		internal Dictionary<long, PersonenkontoSimple> Kreditoren
		{
			get { return kreditoren; }
		}

		#endregion Internal Properties

		#region Override Methods

		/// <summary>
		/// Must run before the tax key and cost centre/unit lookups return anything real; the
		/// dictionaries are stored as given, not copied, so later changes by the caller show here.
		/// </summary>
		public void Init(Dictionary<long, Steuerschluessel> steuerschluesselById, Dictionary<long, KeyValuePair<long, string>> kostenstelleNrBez, Dictionary<long, KeyValuePair<long, string>> kostentraegerNrBez, bool hasVerrechnungskonten)
		{
			this.steuerschluesselById = steuerschluesselById ?? throw new ArgumentNullException("steuerschluesselNrBez");
			this.kostenstelleNrBez = kostenstelleNrBez ?? throw new ArgumentNullException("kostenstelleNrBez");
			this.kostentraegerNrBez = kostentraegerNrBez ?? throw new ArgumentNullException("kostentraegerNrBez");
			this.hasVerrechnungskonten = hasVerrechnungskonten;
		}

		/// <summary>
		/// Ids of 0 or below are rejected before the service is called; the callback and its user
		/// state are passed on unchanged.
		/// </summary>
		public override void AsyncLoadDokumentContent(long dokumentId, ReadFromStream readFromStream, object readFromStreamUserState)
		{
			if (dokumentId <= 0)
			{
				throw new ArgumentException("Ungültige Dokument-Id übergeben.", nameof(dokumentId));
			}

			FibuService.AsyncLoadDokumentContent(dokumentId, readFromStream, readFromStreamUserState);
		}

		public override BuchungBilanz LoadBuchung(long buchungId)
		{
			return FibuService.LoadBuchung(buchungId);
		}

		public override Buchungdetail LoadBuchungDetail(long buchungId)
		{
			// SetHideTHH is applied only when a detail was found and the TH license check is true;
			// IstTHLizenz is not read for a null result.
			Buchungdetail b = FibuService.LoadBuchungDetail(buchungId);
			if (b != null && IstTHLizenz)
			{
				b?.SetHideTHH();
			}
			return b;
		}

		public override BuchungTKonten LoadBuchungTKonten(long buchungId)
		{
			return FibuService.LoadBuchungTKonten(buchungId);
		}

		/// <summary>
		/// Ids of 0 or below are rejected before any service call.
		/// </summary>
		public override Dictionary<long, Dokument> LoadBuchungDokumente(long buchungId)
		{
			if (buchungId <= 0)
			{
				throw new ArgumentException("Ungültige Buchung-Id übergeben.", nameof(buchungId));
			}

			return FibuService.LoadBuchungDokumente(buchungId);
		}

		/// <summary>
		/// Ids of 0 or below are rejected; date, type, mark and limit are passed to the service
		/// unchanged.
		/// </summary>
		public override List<KeyValuePair<DateTime, string>> LoadLastBuchungstexte(DateTime belegDatum, BuchungBilanzTypen typ, BuchungswertKennzeichen kennzeichen, long kontoId, uint limit)
		{
			if (kontoId <= 0)
			{
				throw new ArgumentException("Ungültige Konto-Id übergeben.", nameof(kontoId));
			}

			return FibuService.LoadLastBuchungstexte(belegDatum, typ, kennzeichen, kontoId, limit);
		}

		public override Dictionary<long, KontenAbstimmung> LoadAbstimmungen(long wirtschaftsjahrId, IEnumerable<long> buchungIds)
		{
			return FibuService.LoadAbstimmungen(wirtschaftsjahrId, buchungIds);
		}

		public override Dictionary<long, BuchungKorrektur> LoadKorrekturen(long mandantId, BuchungBilanzTypen typ, IEnumerable<long> buchIds, bool mitTeilbuchungen)
		{
			return FibuService.LoadBuchungKorrekturen(mandantId, typ, buchIds, mitTeilbuchungen);
		}

		public override Dictionary<long, Kontowert> LoadKontenwerteKumuliert(IEnumerable<long> kontenIds, long mandantId, long wirtschaftsjahrId, KontenwertArt art)
		{
			return FibuService.LoadKontenwerteKumuliert(kontenIds, mandantId, wirtschaftsjahrId, art);
		}

		/// <summary>
		/// The three trailing flags are always false here; only loadKtoNrZuordnungen comes from the
		/// caller.
		/// </summary>
		public override Dictionary<long, Sachkonto> LoadSachkonten(IEnumerable<long> kontenIds, bool loadKtoNrZuordnungen)
		{
			if (kontenIds == null)
			{
				throw new ArgumentNullException(nameof(kontenIds));
			}

			return FibuService.LoadSachkonten(kontenIds, loadKtoNrZuordnungen, false, false, false);
		}

		public override void ReloadWirtschaftsgueter()
		{
			// Replaces the whole dictionary for the current Mandant; the old one is dropped.
			wirtschaftsgueterNrBez = FibuService.LoadMandantWirtschaftsgueterNrBez(Mandant.Id);
		}

		// The booking mask reloads one kind of account at a time.
		public void ReloadKonten(KontenTypen kontentyp) => ReloadKonten(new[] { kontentyp });

		// guess: without the flag the accounts already loaded are kept
		public Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds) => CheckLoadKonten(kontenIds, false);

		/// <summary>
		/// An empty list means all three kinds; otherwise only the listed kinds load, each in its
		/// own task. WaitAll blocks the caller, and if any task fails it throws before any field is
		/// replaced. Example: passing only Debitor starts one task, replaces only debitoren and
		/// clears the Konto cache.
		/// </summary>
		public void ReloadKonten(IEnumerable<KontenTypen> kontentypen)
		{
			long mandantId = Mandant.Id;
			// The current fiscal year must not be null; a fiscal year without a chart of accounts
			// passes number 0.
			long kontenplanNr = this.Wirtschaftsjahr.Kontenplan?.Nummer ?? 0;
			DateTime wjEnde = this.Wirtschaftsjahr.Endedatum;

			List<Task> ts = new List<Task>();

			Task<Dictionary<long, SachkontoSimple>> ts_sk = null;
			// Count() is called on the sequence, so a lazy sequence is enumerated more than once
			// here.
			if (kontentypen.Count() == 0 || kontentypen.Contains(KontenTypen.Sachkonto))
			{
				ts_sk = Task.Factory.StartNew(() => FibuService.LoadMandantSachkontenSimple(this.Mandant.Id, kontenplanNr, wjEnde));
				ts.Add(ts_sk);
			}

			Task<Dictionary<long, PersonenkontoSimple>> ts_deb = null;
			if (kontentypen.Count() == 0 || kontentypen.Contains(KontenTypen.Debitor))
			{
				ts_deb = Task.Factory.StartNew(() => FibuService.LoadMandantPersonenkontenSimple(this.Mandant.Id, KontenTypen.Debitor, wjEnde));
				ts.Add(ts_deb);
			}

			Task<Dictionary<long, PersonenkontoSimple>> ts_kred = null;
			if (kontentypen.Count() == 0 || kontentypen.Contains(KontenTypen.Kreditor))
			{
				ts_kred = Task.Factory.StartNew(() => FibuService.LoadMandantPersonenkontenSimple(this.Mandant.Id, KontenTypen.Kreditor, wjEnde));
				ts.Add(ts_kred);
			}

			if (ts.Count > 0)
			{
				// Waits until every started load finishes before any of the three fields is
				// touched.
				Task.WaitAll(ts.ToArray());
				if (ts_sk != null)
				{
					// The Konto cache is cleared on each replacement, so later CheckLoadKonten
					// calls fetch fresh objects instead of ones that match an older list.
					this.checkLoadedKonten.Clear();
					this.sachkonten = ts_sk.Result;
				}
				if (ts_deb != null)
				{
					this.checkLoadedKonten.Clear();
					this.debitoren = ts_deb.Result;
				}
				if (ts_kred != null)
				{
					this.checkLoadedKonten.Clear();
					this.kreditoren = ts_kred.Result;
				}
			}
		}

		/// <summary>
		/// Null or empty input throws. With reload, the given ids are first removed from the cache
		/// so they are fetched again. Ids the service does not return are absent from the result,
		/// and repeated ids appear once.
		/// </summary>
		public override Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds, bool reload)
		{
			if (kontenIds == null)
			{
				throw new ArgumentNullException(nameof(kontenIds));
			}

			List<long> ids = new List<long>(kontenIds ?? new long[0]);
			if (ids.Count == 0)
			{
				throw new ArgumentException("Leere Auflistung übergeben.", nameof(kontenIds));
			}

			if (reload)
			{
				foreach (long v in kontenIds)
				{
					if (this.checkLoadedKonten.ContainsKey(v))
					{
						this.checkLoadedKonten.Remove(v);
					}
				}
			}

			Dictionary<long, Konto> result = new Dictionary<long, Konto>();

			// Walks backwards so RemoveAt does not shift ids not yet visited. Example: ids [5, 7,
			// 5] with 5 cached: i=2 adds 5 and removes it, i=1 keeps 7, i=0 finds 5 already in the
			// result and removes it, leaving [7] to fetch.
			for (int i = ids.Count - 1; i >= 0; i--)
			{
				if (this.checkLoadedKonten.TryGetValue(ids[i], out Konto k))
				{
					if (!result.ContainsKey(k.Id))
					{
						result.Add(k.Id, k);
					}
					ids.RemoveAt(i);
				}
			}

			if (ids.Count > 0)
			{
				// Only the ids not found in the cache reach the service, in one call.
				Dictionary<long, Konto> dict = FibuService.LoadKonten(this.Mandant.Id, ids, true);
				foreach (Konto k in dict.Values)
				{
					if (!result.ContainsKey(k.Id))
					{
						result.Add(k.Id, k);
					}
					// The check keeps the cache from throwing on an id that is already stored.
					if (!this.checkLoadedKonten.ContainsKey(k.Id))
					{
						this.checkLoadedKonten.Add(k.Id, k);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same cache-then-load pattern as CheckLoadKonten, but without a reload option, so a
		/// cached Mandant is never fetched again here.
		/// </summary>
		public override Dictionary<long, Mandant> CheckLoadMandanten(IEnumerable<long> mandantIds)
		{
			if (mandantIds == null)
			{
				throw new ArgumentNullException(nameof(mandantIds));
			}

			List<long> ids = new List<long>(mandantIds ?? new long[0]);
			if (ids.Count == 0)
			{
				throw new ArgumentException("Leere Auflistung übergeben.", nameof(mandantIds));
			}

			Dictionary<long, Mandant> result = new Dictionary<long, Mandant>();

			// Geladene
			for (int i = ids.Count - 1; i >= 0; i--)
			{
				if (this.checkLoadedMandanten.TryGetValue(ids[i], out Mandant k))
				{
					if (!result.ContainsKey(k.Id))
					{
						result.Add(k.Id, k);
					}
					ids.RemoveAt(i);
				}
			}

			// Noch zu ladende
			if (ids.Count > 0)
			{
				Dictionary<long, Mandant> dict = FibuService.LoadMandantenDict(ids);
				foreach (Mandant k in dict.Values)
				{
					if (!result.ContainsKey(k.Id))
					{
						result.Add(k.Id, k);
					}
					if (!this.checkLoadedMandanten.ContainsKey(k.Id))
					{
						this.checkLoadedMandanten.Add(k.Id, k);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same pattern as CheckLoadMandanten for countries; null or empty input throws.
		/// </summary>
		public override Dictionary<long, DrariRia.Land> CheckLoadLaender(IEnumerable<long> landIds)
		{
			if (landIds == null)
			{
				throw new ArgumentNullException(nameof(landIds));
			}

			List<long> ids = new List<long>(landIds ?? new long[0]);
			if (ids.Count == 0)
			{
				throw new ArgumentException("Leere Auflistung übergeben.", nameof(landIds));
			}

			Dictionary<long, DrariRia.Land> result = new Dictionary<long, DrariRia.Land>();

			// Geladene
			for (int i = ids.Count - 1; i >= 0; i--)
			{
				if (this.checkLoadedLaender.TryGetValue(ids[i], out DrariRia.Land l))
				{
					if (!result.ContainsKey(l.Id))
					{
						result.Add(l.Id, l);
					}
					ids.RemoveAt(i);
				}
			}

			// Noch zu ladende
			if (ids.Count > 0)
			{
				Dictionary<long, DrariRia.Land> dict = FibuService.LoadLaender(ids);
				foreach (DrariRia.Land l in dict.Values)
				{
					if (!result.ContainsKey(l.Id))
					{
						result.Add(l.Id, l);
					}
					if (!this.checkLoadedLaender.ContainsKey(l.Id))
					{
						this.checkLoadedLaender.Add(l.Id, l);
					}
				}
			}

			return result;
		}

		public override SortedDictionary<DateTime, decimal> CheckLoadEuroUmrechnungskurse(string isoWaehrung)
		{
			// Null or empty codes give a new empty dictionary that is not cached and involves no
			// service call.
			if (string.IsNullOrEmpty(isoWaehrung))
				return new SortedDictionary<DateTime, decimal>();

			SortedDictionary<DateTime, decimal> result;
			// The first call per currency loads and caches; later calls return the same cached
			// instance, so changes made by a caller show in the cache.
			if (!this.checkLoadedEuroUmrechnungen.TryGetValue(isoWaehrung, out result))
			{
				result = FibuService.LoadEuroUmrechnungskurse(isoWaehrung);
				this.checkLoadedEuroUmrechnungen.Add(isoWaehrung, result);
			}

			return result;
		}

		/// <summary>
		/// Uses its own cache, separate from the dictionary handed to Init, so tax keys loaded here
		/// do not show in GetDisplaySteuerschluessel or FindIdSteuerschluessel.
		/// </summary>
		public override Dictionary<long, Steuerschluessel> CheckLoadSteuerschluessel(IEnumerable<long> stsIds)
		{
			if (stsIds == null)
			{
				throw new ArgumentNullException(nameof(stsIds));
			}

			List<long> ids = new List<long>(stsIds ?? new long[0]);
			if (ids.Count == 0)
			{
				throw new ArgumentException("Leere Auflistung übergeben.", nameof(stsIds));
			}

			Dictionary<long, Steuerschluessel> result = new Dictionary<long, Steuerschluessel>();

			// Geladene
			for (int i = ids.Count - 1; i >= 0; i--)
			{
				if (this.checkLoadedSteuerschluessel.TryGetValue(ids[i], out Steuerschluessel s))
				{
					if (!result.ContainsKey(s.Id))
					{
						result.Add(s.Id, s);
					}
					ids.RemoveAt(i);
				}
			}

			// Noch zu ladende
			if (ids.Count > 0)
			{
				Dictionary<long, Steuerschluessel> dict = FibuService.LoadSteuerschluessel(ids);
				foreach (Steuerschluessel s in dict.Values)
				{
					if (!result.ContainsKey(s.Id))
					{
						result.Add(s.Id, s);
					}
					if (!this.checkLoadedSteuerschluessel.ContainsKey(s.Id))
					{
						this.checkLoadedSteuerschluessel.Add(s.Id, s);
					}
				}
			}

			return result;
		}

		public override void SetStatistik(int featureNr)
		{
			// Macht nichts
		}

		/// <summary>
		/// Checks Sachkonten, then Debitoren, then Kreditoren, and the first hit wins. Sachkonten
		/// show DisplayNummer, Personenkonten Nummer. An id unknown or not yet loaded, such as 42,
		/// gives "! 42 !".
		/// </summary>
		public override string GetDisplayKonto(long kontoId, bool bezeichnung)
		{
			if (this.sachkonten != null && sachkonten.TryGetValue(kontoId, out SachkontoSimple sk))
			{
				return bezeichnung ? sk.BezeichnungFibu : sk.DisplayNummer;
			}
			if (this.debitoren != null && this.debitoren.TryGetValue(kontoId, out PersonenkontoSimple pk))
			{
				return bezeichnung ? pk.BezeichnungFibu : pk.Nummer;
			}
			if (this.kreditoren != null && this.kreditoren.TryGetValue(kontoId, out pk))
			{
				return bezeichnung ? pk.BezeichnungFibu : pk.Nummer;
			}
			return "! " + kontoId + " !";
		}

		public override string GetDisplaySteuerschluessel(long stsId, bool bezeichnung, DateTime stichtag, long kontenplanId)
		{
			if (this.SteuerschluesselById != null && this.SteuerschluesselById.TryGetValue(stsId, out Steuerschluessel sts))
			{
				// The description comes from the data that FindDatenWithPlanId picks for the key
				// date and chart of accounts, which must not be null; the number path needs
				// neither.
				return bezeichnung ? sts.FindDatenWithPlanId(stichtag, kontenplanId).Bezeichnung : sts.Nummer.ToString();
			}
			return "! " + stsId + " !";
		}

		/// <summary>
		/// Cost centres are checked before cost units, so an id present in both shows as the cost
		/// centre.
		/// </summary>
		public override string GetDisplayKostenstelleTraeger(long solmerexKtrId, bool bezeichnung)
		{
			if (this.kostenstelleNrBez != null && this.kostenstelleNrBez.TryGetValue(solmerexKtrId, out KeyValuePair<long, string> kk))
			{
				return bezeichnung ? kk.Value : kk.Key.ToString();
			}
			if (this.kostentraegerNrBez != null && this.kostentraegerNrBez.TryGetValue(solmerexKtrId, out kk))
			{
				return bezeichnung ? kk.Value : kk.Key.ToString();
			}
			return "! " + solmerexKtrId + " !";
		}

		public override string GetDisplayWirtschaftsgut(long wirtschaftsgutId, bool bezeichnung)
		{
			if (this.WirtschaftsgueterNrBez != null && this.WirtschaftsgueterNrBez.TryGetValue(wirtschaftsgutId, out KeyValuePair<long, string> wg))
			{
				return bezeichnung ? wg.Value : wg.Key.ToString();
			}
			return "! " + wirtschaftsgutId + " !";
		}

		/// <summary>
		/// A Mandant with loaded fiscal years answers itself; otherwise its years are loaded once
		/// and cached. The first non-deleted year whose start and end include the key date wins,
		/// both ends counting, so a key date equal to Endedatum still matches; null when none fits.
		/// </summary>
		public override Wirtschaftsjahr FindWirtschaftsjahr(Mandant mandant, DateTime stichtag)
		{
			if (mandant == null)
				throw new ArgumentNullException(nameof(mandant));

			if (mandant.WirtschaftsjahreLoaded)
			{
				return mandant.FindWirtschaftsjahr(stichtag);
			}
			else
			{
				// mandant selbst laden -> verlangsamt

				if (!this.checkLoadedMandantenWirtschaftsjahre.TryGetValue(mandant.Id, out List<Wirtschaftsjahr> lw))
				{
					lw = this.FibuService.LoadMandantWirtschaftsjahre(mandant.Id);
					this.checkLoadedMandantenWirtschaftsjahre.Add(mandant.Id, lw);
				}

				foreach (Wirtschaftsjahr wj in lw)
				{
					if (!wj.Geloescht && wj.Beginndatum <= stichtag && wj.Endedatum >= stichtag)
						return wj;
				}

				return null;
			}
		}

		/// <summary>
		/// Linear search over the values by number; the first match in dictionary order wins, and 0
		/// means none was found or the chosen dictionary is not loaded.
		/// </summary>
		public override long FindIdKostenstelleTraeger(long kstktrnr, bool isKostentraeger)
		{
			Dictionary<long, KeyValuePair<long, string>> dict = isKostentraeger ? this.kostentraegerNrBez : this.kostenstelleNrBez;
			if (dict == null)
			{
				return 0;
			}

			foreach (long id in dict.Keys)
			{
				if (dict[id].Key == kstktrnr)
					return id;
			}

			return 0;
		}

		public override long FindIdSteuerschluessel(int stsnr)
		{
			if (this.SteuerschluesselById == null)
			{
				return 0;
			}
			// Searches the dictionary from Init by number; 0 when it is not loaded or has no such
			// number.
			return this.SteuerschluesselById.Values.FirstOrDefault(x => x.Nummer == stsnr)?.Id ?? 0;
		}

		/// <summary>
		/// With isIndexnummer only Sachkonten are searched by index number; otherwise Sachkonten,
		/// then Debitoren, then Kreditoren by number, with exact, case-sensitive string comparison.
		/// 0 means not found.
		/// </summary>
		public override long FindIdKonto(string ktonr, bool isIndexnummer)
		{
			if (isIndexnummer)
			{
				if (this.sachkonten != null)
				{
					foreach (SachkontoSimple sk in this.sachkonten.Values)
					{
						if (sk.Indexnummer == ktonr)
						{
							return sk.Id;
						}
					}
				}
				return 0;
			}
			else
			{
				if (this.sachkonten != null)
				{
					foreach (SachkontoSimple sk in this.sachkonten.Values)
					{
						if (sk.Kontonummer == ktonr)
						{
							return sk.Id;
						}
					}
				}
				if (this.debitoren != null)
				{
					foreach (PersonenkontoSimple sk in this.debitoren.Values)
					{
						if (sk.Nummer == ktonr)
						{
							return sk.Id;
						}
					}
				}
				if (this.kreditoren != null)
				{
					foreach (PersonenkontoSimple sk in this.kreditoren.Values)
					{
						if (sk.Nummer == ktonr)
						{
							return sk.Id;
						}
					}
				}
				return 0;
			}
		}

		public override long FindImportableArchivKontoForMandant(Wirtschaftsjahr wirtschaftsjahr, string ktoNr, out bool isHauptKonto)
		{
			if (wirtschaftsjahr == null)
			{
				throw new ArgumentNullException(nameof(wirtschaftsjahr));
			}
			if (wirtschaftsjahr.Kontenplan == null)
			{
				throw new ArgumentException("Kontenplan des Wirtschaftsjahres ist nicht geladen.", nameof(wirtschaftsjahr));
			}

			// Set before the early return so the out parameter is assigned on every path that does
			// not throw.
			isHauptKonto = false;

			// Empty or "0" gives 0 without a service call.
			if (string.IsNullOrEmpty(ktoNr) || ktoNr == "0")
			{
				return 0;
			}

			return FibuService.FindImportableArchivKontoForMandant(wirtschaftsjahr.MandantId, wirtschaftsjahr.Kontenplan, ktoNr, out isHauptKonto);
		}

		public override bool PruefenUStIdNummerAuslaendisch(string idNummer, long idNummerPersonId, out string ergebnistext, out short ergebnis, out string pdfDatei)
		{
			// Without the Mandant's own VAT id nothing is sent; the result is false with ergebnis
			// 0.
			if (string.IsNullOrWhiteSpace(Mandant.UStId))
			{
				pdfDatei = string.Empty;
				ergebnis = 0;
				ergebnistext = "Der Mandant hat keine eigene USt-Id.";
				return false;
			}

			bool result = FibuService.PruefenUStIdNummerAuslaendisch(Mandant.Id, idNummer, idNummerPersonId, out ergebnistext, out ergebnis, out pdfDatei, out byte[] daten);
			// When the service returns no bytes, pdfDatei is reset to empty even if the service
			// named a file.
			if (daten == null || daten.Length == 0)
			{
				pdfDatei = string.Empty;
				return result;
			}

			// Writes the returned bytes to a new temp file built from the returned name's base and
			// extension; pdfDatei then holds the local path, and nothing here deletes the file.
			pdfDatei = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), System.IO.Path.GetFileNameWithoutExtension(pdfDatei), System.IO.Path.GetExtension(pdfDatei));
			File.WriteAllBytes(pdfDatei, daten);
			return result;
		}

		public override Sachkonto SaveSachkonto(Sachkonto konto)
		{
			return FibuService.SaveSachkonto(konto);
		}

		public override Personenkonto SavePersonenkonto(Personenkonto konto)
		{
			return FibuService.SavePersonenkonto(konto);
		}

		public override long CopyArchivKontoToMandant(long mandantId, long archivKontoId)
		{
			return FibuService.CopyArchivKontoToMandant(mandantId, archivKontoId);
		}

		public override bool IsSplittVerbund(BuchungBilanz buchung, out BuchungBilanz hauptbuchung, out List<BuchungBilanz> splittBuchungen)
		{
			return FibuService.IsSplittVerbund(buchung, out hauptbuchung, out splittBuchungen);
		}

		public override Dictionary<long, KeyValuePair<long, List<long>>> IsSplittVerbund(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, BuchungswertKennzeichen betragTyp, IEnumerable<long> buchungIds)
		{
			return this.FibuService.IsSplittVerbundSimple(mandantId, wirtschaftsjahrId, typ, betragTyp, buchungIds);
		}

		/// <summary>
		/// Null or empty input gives an empty result. Only while the Fibu mask is not active are
		/// RWA bookings and bookings imported from the earlier program flagged with a message; with
		/// the mask active the result is always empty.
		/// </summary>
		public override Dictionary<BuchungBilanz, string> IsInAltSpecialBuchung(IEnumerable<BuchungBilanz> buchungen)
		{
			if (buchungen == null || buchungen.Count() == 0)
			{
				return new Dictionary<BuchungBilanz, string>();
			}

			Dictionary<BuchungBilanz, string> result = new Dictionary<BuchungBilanz, string>();

			if (!IsFibuMaskeAktiv)
			{
				// Distinct keeps Add from throwing when the same booking appears twice in the
				// input.
				foreach (BuchungBilanz b in buchungen.Distinct())
				{
					if (b.Typ == BuchungBilanzTypen.RWA)
					{
						result.Add(b, "Die vallalia.fibu ist noch nicht aktiv.");
					}
					else if (b.Quelle == Buchungsquellen.ImportVorprogrammBuchung)
					{
						result.Add(b, "Die Buchung stammt aus dem Vorprogramm.");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The Sachkonten of the loaded list (ReloadKonten) with the given function; none before the list is loaded.
		/// </summary>
		public override IEnumerable<SachkontoSimple> GetSachkonten(Kontenfunktionen kontenfunktion)
		{
			if (this.sachkonten == null)
				return Enumerable.Empty<SachkontoSimple>();

			// ToList takes a copy, so a later ReloadKonten does not change a list already
			// returned.
			return this.sachkonten.Values.Where(k => k.Funktion == kontenfunktion).ToList();
		}

		/// <summary>
		/// The fiscal years of the Mandant, loaded once per Mandant and cached as FindWirtschaftsjahr does.
		/// </summary>
		public override IEnumerable<Wirtschaftsjahr> CheckLoadWirtschaftsjahre(Mandant mandant)
		{
			if (mandant == null)
				throw new ArgumentNullException(nameof(mandant));

			// Shares its cache with FindWirtschaftsjahr; a list loaded by either serves both, and
			// the cached list itself is returned.
			if (!this.checkLoadedMandantenWirtschaftsjahre.TryGetValue(mandant.Id, out List<Wirtschaftsjahr> lw))
			{
				lw = this.FibuService.LoadMandantWirtschaftsjahre(mandant.Id);
				this.checkLoadedMandantenWirtschaftsjahre.Add(mandant.Id, lw);
			}

			return lw;
		}

		/// <summary>
		/// Bookings of the period from the service; the online client books in the Finanzbuchhaltung.
		/// </summary>
		public override Dictionary<long, BuchungBilanz> LoadBuchungen(long mandantId, DateTime beginn, DateTime ende,
			IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilbuchungen, IEnumerable<long> kontenIds)
		{
			// guess: the type is not among the arguments; the bookings of the Finanzbuchhaltung are meant
			return this.FibuService.LoadBuchungenWithDates(mandantId, beginn, ende, BuchungBilanzTypen.Finanzbuchhaltung,
				buchungsarten, loadTeilbuchungen, kontenIds, null);
		}

		/// <summary>
		/// Booking number by booking id.
		/// </summary>
		public override Dictionary<long, long> LoadBuchungsnummern(IEnumerable<long> buchungIds)
		{
			if (buchungIds == null)
				throw new ArgumentNullException(nameof(buchungIds));

			// Repeated ids are dropped, and an empty list returns at once without calling the
			// service.
			List<long> ids = buchungIds.Distinct().ToList();
			if (ids.Count == 0)
				return new Dictionary<long, long>();

			// Maps each loaded booking's id to its number; ids the service does not return are
			// absent.
			return this.FibuService.LoadBuchungenBilanz(ids).Values.ToDictionary(b => b.Id, b => b.Nummer);
		}

		// The online fibu service offers no standing bookings, accruals, extern bookings or their activation
		// links (IFibuService has no such calls); their windows are not opened from the online client.

		public override Dictionary<long, DauerbuchungBilanz> LoadDauerbuchungen(long mandantId, bool loadDeleted)
		{
			throw new NotSupportedException("Dauerbuchungen werden vom Online-Dienst nicht angeboten.");
		}

		public override Dictionary<long, DauerbuchungBilanz> LoadDauerbuchungen(Wirtschaftsjahr wirtschaftsjahr)
		{
			throw new NotSupportedException("Dauerbuchungen werden vom Online-Dienst nicht angeboten.");
		}

		public override DauerbuchungBilanz CreateExtendedDauerbuchung(DauerbuchungBilanz dauerbuchung)
		{
			throw new NotSupportedException("Dauerbuchungen werden vom Online-Dienst nicht angeboten.");
		}

		public override Dictionary<long, RechnungsabgrenzungBilanz> LoadRechnungsabgrenzungen(long mandantId, bool loadDeleted)
		{
			throw new NotSupportedException("Rechnungsabgrenzungen werden vom Online-Dienst nicht angeboten.");
		}

		public override Dictionary<long, RechnungsabgrenzungBilanz> LoadRechnungsabgrenzungen(Wirtschaftsjahr wirtschaftsjahr, bool loadUrsprungsbuchungen)
		{
			throw new NotSupportedException("Rechnungsabgrenzungen werden vom Online-Dienst nicht angeboten.");
		}

		public override void SaveAktivierungsbuchungLink(BuchungBilanz dbOrRb, BuchungBilanz aktivierungsbuchung)
		{
			throw new NotSupportedException("Dauerbuchungen und Rechnungsabgrenzungen werden vom Online-Dienst nicht angeboten.");
		}

		public override Dictionary<Guid, List<ExternBuchung>> SaveExternBuchungen(IEnumerable<ExternBuchungArgs> buchungen, out Dictionary<Guid, List<string>> fehler)
		{
			throw new NotSupportedException("Externe Buchungen werden vom Online-Dienst nicht angeboten.");
		}

		/// <summary>
		/// Case-insensitive substring match on BezeichnungFibu across Debitoren, Kreditoren and
		/// Sachkonten, in that order. Sachkonten without a number are skipped. With a current
		/// fiscal year, accounts starting after its end or ending before its start are dropped. An
		/// account whose end equals the year's start day is kept.
		/// </summary>
		public override List<KeyValuePair<long, KontenTypen>> SearchKonto(string searchText)
		{
			List<KeyValuePair<long, KontenTypen>> result = new List<KeyValuePair<long, KontenTypen>>();

			if (string.IsNullOrEmpty(searchText))
			{
				return result;
			}

			List<IKontoSimple> list = new List<IKontoSimple>(this.Debitoren.Count + this.Kreditoren.Count + this.Sachkonten.Count);
			list.AddRange(this.Debitoren.Values);
			list.AddRange(this.Kreditoren.Values);
			list.AddRange(this.Sachkonten.Values);

			foreach (IKontoSimple k in list)
			{
				string bez = k.BezeichnungFibu;
				if (!string.IsNullOrEmpty(bez) && bez.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					if (k is SachkontoSimple sk && string.IsNullOrEmpty(sk.Kontonummer))
					{
						// Ignorieren
						continue;
					}

					if (this.Wirtschaftsjahr != null)
					{
						// Dates at or before the OLE automation base date count as "no date set"
						// and filter nothing.
						if ((k.BeginnKonto > DateTime.FromOADate(0)) && (k.BeginnKonto.Date > this.Wirtschaftsjahr.Endedatum.Date))
						{
							continue;
						}
						if ((k.EndeKonto > DateTime.FromOADate(0)) && (k.EndeKonto.Date < this.Wirtschaftsjahr.Beginndatum.Date))
						{
							continue;
						}
					}
					result.Add(new KeyValuePair<long, KontenTypen>(k.Id, k.Typ));
				}
			}

			return result;
		}

		public override List<BuchungBilanzSeperated> CreateBuchungenSeparat(BuchungBilanz hb, bool teilBuchungenMitHauptbuchungen)
		{
			return BuchungBilanzSeperatedHelper.CreateBuchungenSeparat(hb, teilBuchungenMitHauptbuchungen);
		}

		public override BuchungKontenzuweisungen GetKontenZuweisung(BuchungBilanzBase buchung, bool mitEb, bool trueOposFalseSkonto)
		{
			if (buchung == null)
			{
				throw new ArgumentNullException(nameof(buchung));
			}

			// Rejected early because the assignment depends on the booking's fiscal year.
			if (buchung.WirtschaftsjahrId == 0)
			{
				throw new ArgumentException("Kein Wirtschaftsjahr gesetzt", nameof(buchung));
			}

			return this.FibuService.GetKontenZuweisung(buchung, mitEb, trueOposFalseSkonto);
		}

		/// <summary>
		/// Counting goes to the open-item service, not the Fibu service.
		/// </summary>
		public override int CountOposBuchungen(long mandantid, long kontoid, string belegnummer, DateTime belegdatum, bool belegdatumDifferent)
		{
			return this.OposService.CountOposBuchungen(mandantid, kontoid, belegnummer, belegdatum, belegdatumDifferent);
		}

		public override int IstUStVAMinderungMoeglich(BuchungBilanzBase buchung, out UStVAMinderungKonten minderungFuer)
		{
			if (buchung == null)
			{
				throw new ArgumentNullException(nameof(buchung));
			}
			return this.FibuService.IstUStVAMinderungMoeglich(buchung, out minderungFuer);
		}

		public override int IstUStVAMinderungGesetzt(long buchungId)
		{
			// Id 0 gives 0 without a service call; the same rule makes deleting a no-op and the
			// Rap check false below.
			if (buchungId == 0)
			{
				return 0;
			}
			return this.FibuService.IstUStVAMinderungGesetzt(buchungId);
		}

		public override void SpeichernUStVAMinderung(BuchungBilanzBase buchung, int kennziffer, UStVAMinderungKonten minderungFuer, long stornierteBuchungId)
		{
			if (buchung == null)
			{
				throw new ArgumentNullException(nameof(buchung));
			}
			this.FibuService.SpeichernUStVAMinderung(buchung, kennziffer, minderungFuer, stornierteBuchungId);
		}

		public override void LoeschenUStVAMinderung(long buchungId)
		{
			if (buchungId == 0)
			{
				return;
			}
			this.FibuService.LoeschenUStVAMinderung(buchungId);
		}

		public override bool IsRapUrsprungsbuchung(long buchungId)
		{
			if (buchungId == 0)
			{
				return false;
			}
			return this.FibuService.IsRapUrsprungsbuchung(buchungId);
		}


		#endregion Override Methods


		private void maskeSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnMaskeSettingsPropertyChanged(e);
		}
		/// <summary>
		/// Re-raises with this manager as sender, not the settings object.
		/// </summary>
		private void OnMaskeSettingsPropertyChanged(PropertyChangedEventArgs e)
		{
			MaskeSettingsPropertyChanged?.Invoke(this, e);
		}
		public override UStVAGenerator CreateUStVAGenerator()
		{
			return new UStVAGeneratorInternal(this, Mandant.Id);
		}
		/// <summary>
		/// Builds a new mask manager on every call, each bound to this instance and the same
		/// informKAM callback.
		/// </summary>
		public override IBuchungMaskeBaseManagement CreateMaskeManagement(System.Windows.Forms.IWin32Window owner, BuchungMaskeKeys keys, BuchungBilanzBase buchung)
		{
			return new BuchungMaskeManagement(owner, keys, this, buchung, this.informKAM);
		}
		public override void SaveBuchungBilanzDokument(BuchungBilanz umb, string file, DokumentHerkunft herkunft)
		{
			// The file is read twice, for its last write time and its bytes, and must exist; the
			// document is created under the booking's Mandant and fiscal year and titled with the
			// file name without extension.
			DokBase b = this.documentServiceClient.CreateDokumentForMandant(umb.MandantId, umb.WirtschaftsjahrId, file, Guid.Empty, System.IO.File.GetLastWriteTime(file), herkunft, System.IO.Path.GetFileNameWithoutExtension(file), false, System.IO.File.ReadAllBytes(file));
			// Runs after the document exists, so if this link call fails, the created document
			// stays without a link.
			FibuService.SaveBuchungBilanzDokument(umb, b.Id);
		}

		public override void RemoveBuchungBilanzDokument(long buchungBilanzId, long dokBaseId, string deleteComment)
		{
			FibuService.RemoveBuchungBilanzDokument(buchungBilanzId, dokBaseId, deleteComment);
		}
		public override bool HasDokumentFibuPrivileg(long mandantId, bool checkDelete)
		{
			return FibuService.HasDokumentFibuPrivileg(mandantId, checkDelete);
		}

		public override bool HasDokumentAbschlussPrivileg(long mandantId, bool checkDelete)
		{
			return FibuService.HasDokumentAbschlussPrivileg(mandantId, checkDelete);
		}

		public override Wirtschaftsjahr KommentareWirtschaftsjahr { get { return Wirtschaftsjahr; } }
		/// <summary>
		/// Needs a current fiscal year; comments are dated at its end.
		/// </summary>
		public override DateTime KommentareStichtag { get { return Wirtschaftsjahr.Endedatum; } }
		/// <summary>
		/// Null here means no choice of fiscal years is offered for comments.
		/// </summary>
		public override IEnumerable<Wirtschaftsjahr> KommentareWirtschaftsjahrAuswahl { get { return null; } }

		public override bool CheckKommentarePermission(bool edit, out string deniedMessage)
		{
			// The privileges are fetched from the service on every call.
			FibuPrivilege p = this.FibuService.LoadMandantPrivileges(this.Mandant.Id);
			// Editing asks for the edit right, reading for the use right; on success the message
			// is null.
			if (edit ? p.ReweKommentareBearbeiten : p.ReweKommentare)
			{
				deniedMessage = null;
				return true;
			}

			deniedMessage = edit ?
				"Sie dürfen Kommentare in vallalia.rewe nicht bearbeiten." :
				"Sie dürfen Kommentare in vallalia.rewe nicht verwenden.";
			return false;
		}

		/// <summary>
		/// Only checks the cache and never loads. It is true only when a collection exists for the
		/// year and date and every given id is loaded for the assignment; an empty id array over an
		/// existing collection gives true.
		/// </summary>
		public override bool IsLoadedKommentare(long wirtschaftsjahrId, BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, params long[] zuordnungObjektIds)
		{
			if (zuordnungObjektIds == null)
			{
				throw new ArgumentNullException(nameof(zuordnungObjektIds));
			}

			if (this.checkLoadedKommentare.TryGetValue((wirtschaftsjahrId, buchungSearchDate), out GliederungKontoKommentarCollection comments))
			{
				foreach (long zId in zuordnungObjektIds)
				{
					if (!comments.KommentareLoaded(zuordnung, zId))
					{
						return false;
					}
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Gets or creates the cached collection for year and date. If any requested id is not
		/// loaded, all requested ids come from the service in one call. The returned object is the
		/// cached collection, and an empty id array causes no service call.
		/// </summary>
		public override GliederungKontoKommentarCollection GetKommentare(Wirtschaftsjahr wirtschaftsjahr, BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, params long[] zuordnungObjektIds)
		{
			if (zuordnungObjektIds == null)
			{
				throw new ArgumentNullException(nameof(zuordnungObjektIds));
			}

			if (!this.checkLoadedKommentare.TryGetValue((wirtschaftsjahr?.Id ?? 0, buchungSearchDate), out GliederungKontoKommentarCollection result))
			{
				result = (wirtschaftsjahr != null ? new GliederungKontoKommentarCollection(wirtschaftsjahr, buchungSearchDate) :
					new GliederungKontoKommentarCollection(this.Mandant.Id));
				this.checkLoadedKommentare.Add((wirtschaftsjahr?.Id ?? 0, buchungSearchDate), result);
			}

			if (zuordnungObjektIds.Any(x => !result.KommentareLoaded(zuordnung, x)))
			{
				GliederungKontoKommentarCollection c = this.FibuService.LoadKommentare(this.Mandant.Id, wirtschaftsjahr?.Id ?? 0, buchungSearchDate, zuordnung, zuordnungObjektIds);

				foreach (long zId in zuordnungObjektIds)
				{
					// Clearing before adding drops comments that the fresh load no longer
					// contains.
					result.Clear(zuordnung, zId);
					foreach (var k in c.EnumerateKommentare(zuordnung, zId, DateTime.MinValue))
					{
						result.AddKommentar(k);
					}
				}

				// Copies every comment of this collection into the other cached collections of the
				// same year, so views with other search dates stay in step.
				foreach (GliederungKontoKommentarCollection c2 in this.checkLoadedKommentare.Values.Where(x => (x.Wirtschaftsjahr?.Id ?? 0) == (result.Wirtschaftsjahr?.Id ?? 0)))
				{
					if (c2 != result)
					{
						foreach (GliederungKontoKommentar k in result.EnumerateAllKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.Keine, DateTime.MinValue))
						{
							c2.ReplaceKommentar(k);
						}
					}
				}
			}

			return result;
		}

		public override List<GliederungKontoKommentar> LoadKommentarHistory(long kommentarId)
		{
			return this.FibuService.LoadKommentarHistory(this.Mandant.Id, kommentarId);
		}

		public override void SaveKommentare(params GliederungKontoKommentar[] kommentare)
		{
			if (kommentare == null)
			{
				throw new ArgumentNullException(nameof(kommentare));
			}

			// Distinct saves each comment once. isNew is taken before saving because the saved
			// copy comes back from the service with its id.
			foreach (GliederungKontoKommentar k in kommentare.Distinct())
			{
				bool isNew = (k.Id == 0);
				GliederungKontoKommentar savedKom = this.FibuService.SaveKommentar(k);

				foreach (GliederungKontoKommentarCollection c2 in this.checkLoadedKommentare.Values.Where(x => (x.Wirtschaftsjahr?.Id ?? 0) == savedKom.WirtschaftsjahrId))
				{
					// New, not deleted comments are added to each cached collection of the saved
					// year; changed or deleted ones replace the existing entry. Collections of
					// other years are untouched.
					if (!savedKom.Geloescht && isNew)
					{
						c2.AddKommentar(savedKom);
					}
					else
					{
						c2.ReplaceKommentar(savedKom);
					}
				}
			}
		}

		public override void ClearKommentareCache(long wirtschaftsjahrId, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId)
		{
			// The keys are copied with ToList first so entries can be removed while looping.
			foreach ((long wjId, BuchungSearchDates buSearchDate) in this.checkLoadedKommentare.Keys.Where(x => x.wjId == wirtschaftsjahrId).ToList())
			{
				// Keine drops whole collections of the year; any other assignment clears only that
				// object's entry and leaves the collection, so the next GetKommentare reloads just
				// that part.
				if (zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Keine)
				{
					this.checkLoadedKommentare.Remove((wjId, buSearchDate));
				}
				else
				{
					this.checkLoadedKommentare[(wjId, buSearchDate)].Clear(zuordnung, zuordnungObjektId);
				}
			}
		}

		public override Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object> LoadKommentareSettings()
		{
			return this.FibuService.LoadKommentareSettings(Mandant.Id);
		}

		public override void SaveKommentareSettings(params KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>[] settings)
		{
			// Null throws; an empty array is passed on to the service unchanged.
			if (settings == null)
			{
				throw new ArgumentNullException(nameof(settings));
			}
			this.FibuService.SaveKommentareSettings(Mandant.Id, settings);
		}

		public override object GetKommentarObject(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId)
		{
			return this.FibuService.LoadKommentarObject(zuordnung, zuordnungObjektId);
		}
	}
}
