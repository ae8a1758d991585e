/*
 * Computes account totals for a report structure of one main mandant, loading and caching per
 * period everything a later calculation needs. Load removes a period's earlier results, loads or
 * reuses the mandant, its general ledger accounts and its debtor and creditor lists for a key
 * date, then gets per-account sums through LoadKontenwerte. When the structure uses archive
 * accounts, those sums are also stored under archive account ids. CheckLoadSachkontenMandant
 * caches accounts per mandant and builds two lookups: which consolidated accounts belong to which
 * main account, and which accounts roll up into a compression account. The virtual loaders let a
 * subclass supply data from another source.
 */
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.BWA;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.BWA;
using DrariRia;
using SpreadsheetGear;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace Vallalia.Rechnungswesen
{
    public partial class GliederungCalculator : IDisposable
    {
        #region Public Events

        /// <summary>
        /// Raised with FormelErrorEventArgs; subscribers get formula errors reported by the
        /// calculation.
        /// </summary>
        public event EventHandler<FormelErrorEventArgs> FormelError;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler<PositionVisibilityEventArgs> PositionVisibility;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler<XbrlPositionVisibilityEventArgs> XbrlPositionVisibility;

        #endregion Public Events

        #region Private Fields

        /// <summary>
        /// Per loaded period, maps an account id (or archive account id) to its summed balances;
        /// IsLoaded checks membership here and Load replaces the entry.
        /// </summary>
        private readonly Dictionary<CalcZeitraum, Dictionary<long, KontenwertSumme>> kontenwerteByZeitraum;
        /// <summary>
        /// Per period cache of computed values, created empty by Load and dropped together with the
        /// period's sums.
        /// </summary>
        private readonly Dictionary<CalcZeitraum, Dictionary<CacheKey, decimal?>> cachedWerte;
        private readonly Dictionary<KontenKey, Dictionary<long, CalcKonto>> cachedKontenHgb;
        private readonly Dictionary<KontenKey, Dictionary<long, XbrlCalcKonto>> cachedKontenXbrl;
        /// <summary>
        /// Bit set of flags; each flag property sets or clears only its own bit.
        /// </summary>
        private IgnoreFlags ignoreFlags;
        private readonly long mandantPgId;
        private Mandant mandantPg;
        private readonly Dictionary<long, Mandant> mandantenPg;
        /// <summary>
        /// Debtor lists per mandant id and then per key date, so one mandant can be loaded for
        /// several key dates.
        /// </summary>
        private readonly Dictionary<long, Dictionary<DateTime, PersonenkontoSimpleList>> debitorenPg;
        /// <summary>
        /// Creditor lists, nested per mandant id and key date in the same way as debitorenPg.
        /// </summary>
        private readonly Dictionary<long, Dictionary<DateTime, PersonenkontoSimpleList>> kreditorenPg;
        [Obsolete("Nicht direkt verwenden, CheckLoadSachkontenMandant verwenden")]
        private readonly Dictionary<long, Sachkonten> sachkontenMandant;
        [Obsolete("Nicht direkt verwenden, CheckLoadSachkontenMandant verwenden")]
        private readonly Dictionary<long, Dictionary<long, List<Sachkonto>>> sachkontenKonsMandanten;
        [Obsolete("Nicht direkt verwenden, GetKontenFromVerdichtungskonto verwenden")]
        private readonly Dictionary<long, Dictionary<long, List<Sachkonto>>> sachkontenVerdichtungskonten;
        private Sachkonten sachkontenKanzlei;
        private bool sachkontenKanzleiKontenzuordnungLoaded;
        private readonly string laufwerk;
        private Gliederung gliederung;
        private IWorkbook workbook;
        private bool useVerdichtungskonto;

        #endregion Private Fields

        #region Private Constructors

        /// <summary>
        /// Only creates the empty caches; every public constructor reaches it through the
        /// four-argument private constructor.
        /// </summary>
        private GliederungCalculator()
        {
            kontenwerteByZeitraum = new Dictionary<CalcZeitraum, Dictionary<long, KontenwertSumme>>();
            cachedWerte = new Dictionary<CalcZeitraum, Dictionary<CacheKey, decimal?>>();
            cachedKontenHgb = new Dictionary<KontenKey, Dictionary<long, CalcKonto>>();
            cachedKontenXbrl = new Dictionary<KontenKey, Dictionary<long, XbrlCalcKonto>>();
            debitorenPg = new Dictionary<long, Dictionary<DateTime, PersonenkontoSimpleList>>();
            kreditorenPg = new Dictionary<long, Dictionary<DateTime, PersonenkontoSimpleList>>();
            mandantenPg = new Dictionary<long, Mandant>();
            sachkontenMandant = new Dictionary<long, Sachkonten>();
            sachkontenKonsMandanten = new Dictionary<long, Dictionary<long, List<Sachkonto>>>();
            sachkontenVerdichtungskonten = new Dictionary<long, Dictionary<long, List<Sachkonto>>>();
        }

        #endregion Private Constructors

        #region Public Constructors

        /// <summary>
        /// Takes the mandant id and mandant object from the structure itself.
        /// </summary>
        public GliederungCalculator(string laufwerk, Gliederung gliederung)
            : this(laufwerk, gliederung, gliederung.MandantId, gliederung.Mandant)
        { }

        public GliederungCalculator(string laufwerk, Gliederung gliederung, Mandant mandant)
            : this(laufwerk, gliederung, mandant.Id, mandant)
        {
            // These checks run after the chained constructor has stored the values.
            if (gliederung == null)
                throw new ArgumentNullException(nameof(gliederung));
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Sie haben kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
        }

        /// <summary>
        /// Only the mandant id is known here, so mandantPg starts as null.
        /// </summary>
        [Obsolete("Für interne Verwendung, Vorschau in den Archivstammdaten")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GliederungCalculator(string laufwerk, Gliederung gliederung, long mandantId)
            : this(laufwerk, gliederung, mandantId, null)
        { }

        private GliederungCalculator(string laufwerk, Gliederung gliederung, long mandantId, Mandant mandant)
            : this()
        {
            this.laufwerk = laufwerk;
            this.gliederung = gliederung;
            mandantPgId = mandantId;
            mandantPg = mandant;
        }

        #endregion Public Constructors

        #region Public Properties

        public CancellationToken CancellationToken { get; set; }
        /// <summary>
        /// True for any structure type other than the default one; Load then uses empty debtor and
        /// creditor lists and the value loaders ask only for ledger accounts.
        /// </summary>
        public bool IgnorePersonenkonten { get { return Gliederung.Typ != default(Gliederungstyp); } }
        public bool IgnoreStGew40Prozent
        {
            get { return (ignoreFlags & IgnoreFlags.IgnoreStGew40Prozent) != 0; }
            set
            {
                if (value)
                {
                    // Sets only this bit and keeps any other flags.
                    ignoreFlags |= IgnoreFlags.IgnoreStGew40Prozent;
                }
                else
                {
                    // Clears only this bit by ANDing with its complement.
                    ignoreFlags &= ~IgnoreFlags.IgnoreStGew40Prozent;
                }
            }
        }

        public CalculationProgramme Programm { get; set; }
        /// <summary>
        /// Maps DiFin to its XBRL counterpart; any other program gives 0.
        /// </summary>
        private XbrlPrograms ProgrammXbrl { get { return Programm == CalculationProgramme.DiFin ? XbrlPrograms.DiFin : 0; } }

        /// <summary>
        /// Verdichtungskonto bei Konsolidierungskonten nutzen
        /// WICHTIG: Gliederung NEU AUFBAUEN
        /// </summary>
        public bool UseVerdichtungskonto
        {
            get { return useVerdichtungskonto; }
            set
            {
                // The cache is cleared only on a real change, so setting the same value again
                // keeps loaded data.
                if (useVerdichtungskonto != value)
                {
                    useVerdichtungskonto = value;
                    ClearCache();
                }
            }
        }
        public AfaLoadingStates AfaLoadingState { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool CacheInAktiv { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public IEnumerable<CalcZeitraum> PerskontenUnterZuHaupt { get; set; }

        public CultureInfo LanguageCulture { get; set; }
        /// <summary>
        /// Gibt die Speicherlocation wie im Konstruktor angegeben zurück.
        /// </summary>
        public string Laufwerk { get { return laufwerk; } }
        public long MandantPgId { get { return mandantPgId; } }
        public Gliederung Gliederung { get { return gliederung; } }

        /// <summary>
        /// A fiscal year counts as consolidated when its import status text is not empty.
        /// </summary>
        private static bool IsWjKonso(Wirtschaftsjahr wj)
        {
            if (wj == null)
                throw new ArgumentNullException(nameof(wj));
            return !string.IsNullOrEmpty(wj.KonsoImportStatus);
        }

        #endregion Public Properties

        #region Public Methods

        public bool IsLoaded(CalcZeitraum zeitraum)
        {
            return kontenwerteByZeitraum.ContainsKey(zeitraum);
        }

        /// <summary>
        /// Creates a manager pool for this single call and disposes it afterwards; use the other
        /// overload to share one pool across several loads.
        /// </summary>
        public void Load(CalcZeitraum zeitraum, DateTime stichtag)
        {
            using (ManagerPool managerPool = new ManagerPool(laufwerk))
            {
                Load(zeitraum, managerPool, stichtag);
            }
        }

        public void Load(CalcZeitraum zeitraum, ManagerPool managerPool, DateTime stichtag)
        {
            if (managerPool == null)
                throw new ArgumentNullException(nameof(managerPool));
            // Earlier results for the same period are removed first, so calling Load again
            // recomputes them instead of failing on the Add at the end.
            kontenwerteByZeitraum.Remove(zeitraum);
            cachedWerte.Remove(zeitraum);

            // The main mandant is used unless the period asks for the consolidated mandant's own
            // values of a mandant id other than 0 and other than the main one.
            bool hauptmandant = !zeitraum.KonsoOrgValues || zeitraum.MandantId == 0L || zeitraum.MandantId == mandantPgId;
            Mandant mandantPgTmp;
            if (hauptmandant)
            {
                CheckLoadMandant(managerPool, mandantPgId);
                mandantPgTmp = mandantPg;
            }
            else
            {
                mandantPgTmp = CheckLoadMandant(managerPool, zeitraum.MandantId);
            }
            // Accounts are cached per mandant, so the key date only matters on the first load of
            // that mandant.
            Sachkonten sachkontenMandPg = CheckLoadSachkontenMandant(managerPool, mandantPgTmp.Id, stichtag);
            // Debtors are looked up by mandant and then by key date; a missing level is created
            // and filled once, so later loads for the same pair reuse the list.
            if (!debitorenPg.TryGetValue(mandantPgTmp.Id, out Dictionary<DateTime, PersonenkontoSimpleList> perskontenDate))
            {
                debitorenPg.Add(mandantPgTmp.Id, perskontenDate = new Dictionary<DateTime, PersonenkontoSimpleList>());
            }
            if (!perskontenDate.TryGetValue(stichtag, out PersonenkontoSimpleList debitorenMandPg))
            {
                // With IgnorePersonenkonten an empty list is cached in place of loading, so person
                // accounts are never resolved for this structure type.
                debitorenMandPg = IgnorePersonenkonten ? new PersonenkontoSimpleList() : LoadMandantDebitoren(managerPool, mandantPgTmp.Id, stichtag);
                perskontenDate.Add(stichtag, debitorenMandPg);
            }
            // The creditor cache follows the same two-level lookup as the debtor cache above.
            if (!kreditorenPg.TryGetValue(mandantPgTmp.Id, out perskontenDate))
            {
                kreditorenPg.Add(mandantPgTmp.Id, perskontenDate = new Dictionary<DateTime, PersonenkontoSimpleList>());
            }
            if (!perskontenDate.TryGetValue(stichtag, out PersonenkontoSimpleList kreditorenMandPg))
            {
                kreditorenMandPg = IgnorePersonenkonten ? new PersonenkontoSimpleList() : LoadMandantKreditoren(managerPool, mandantPgTmp.Id, stichtag);
                perskontenDate.Add(stichtag, kreditorenMandPg);
            }

            Dictionary<long, KontenwertSumme> kontenwerte = LoadKontenwerte(managerPool, mandantPgTmp, zeitraum, sachkontenMandPg, debitorenMandPg, kreditorenMandPg);
            // Arbeit mit anderen Mandanten
            if (hauptmandant && gliederung.ArchivKz != ArchivKennzeichnen.Hauptkonten)
            {
                if (gliederung.ArchivKz == ArchivKennzeichnen.Kanzlei)
                    CheckLoadSachkontenKanzlei(managerPool, false);
                // The keys are copied because the loop adds entries to kontenwerte, and changing a
                // dictionary while enumerating it throws.
                List<long> kontoIds = new List<long>(kontenwerte.Keys);
                foreach (long kontoId in kontoIds)
                {
                    // Only ids found among the mandant's ledger accounts and linked to an archive
                    // account are copied; debtor and creditor ids are not.
                    Konto konto = sachkontenMandPg.FindKontoById(kontoId);
                    if (konto != null && konto.ArchivKontoId != 0L)
                    {
                        // For the office-wide archive the office account replaces the mandant
                        // account, and its own archive id becomes the target; otherwise the
                        // mandant account's archive id is used directly.
                        if (gliederung.ArchivKz == ArchivKennzeichnen.Kanzlei) // Kanzleinummer
                            konto = sachkontenKanzlei.FindKontoById(konto.ArchivKontoId); // konto belassen bei Archivvorschau
                        if (konto != null && konto.ArchivKontoId > 0L)
                        {
                            KontenwertSumme kontenwert = kontenwerte[kontoId];
                            // A separate copy of the five amounts is stored under the archive id.
                            KontenwertSumme kontenwert2 = new KontenwertSumme(kontenwert.EB, kontenwert.Haben, kontenwert.Soll, kontenwert.UmbHaben, kontenwert.UmbSoll);
                            // An archive id that is already present keeps its first value; later
                            // accounts with the same archive id are not added to it.
                            if (!kontenwerte.ContainsKey(konto.ArchivKontoId))
                            {
                                kontenwerte.Add(konto.ArchivKontoId, kontenwert2);
                            }
                        }
                    }
                }
            }
            kontenwerteByZeitraum.Add(zeitraum, kontenwerte);
            // The value cache is created together with the sums, so both are present for every
            // loaded period.
            cachedWerte.Add(zeitraum, new Dictionary<CacheKey, decimal?>());
        }

        /// <summary>
        /// Returns sums keyed by account id, plus archive ids for ledger accounts when the
        /// structure does not use main accounts only. Ids from the loaders that match no ledger,
        /// debtor or creditor account are dropped.
        /// </summary>
        protected virtual Dictionary<long, KontenwertSumme> LoadKontenwerte(ManagerPool managerPool, Mandant mand, CalcZeitraum zeitraum, Sachkonten sachkontenMandPg, PersonenkontoSimpleList debitorenMandPg, PersonenkontoSimpleList kreditorenMandPg)
        {
            Dictionary<long, KontenwertSumme> kontenwerte = new Dictionary<long, KontenwertSumme>();
            Wirtschaftsjahr wjBeg = mand.FindWirtschaftsjahr(zeitraum.Beginn);
            Wirtschaftsjahr wjEnd = mand.FindWirtschaftsjahr(zeitraum.Ende);
            // The stored balances are used only without booking code, cost center or cost unit
            // filters, not by document date, outside a consolidated period unless its own values
            // are requested, and with whole-month bounds. For example 1 Jan to 31 Mar qualifies,
            // while 15 Jan to 31 Mar qualifies only if a fiscal year begins on 15 Jan. Any other
            // case sums the bookings.
            if (zeitraum.OnlyBuchungscodes == null && (!zeitraum.IsKonsoZeitraum || zeitraum.KonsoOrgValues) // BilWerte funktionieren noch nicht korrekt, wenn es abweichende WJ beim Konso-Wj gibt
                && !zeitraum.LautBelegdatum
                && zeitraum.KostenstellenIds == null && zeitraum.KostentraegerIds == null
                && wjBeg != null && wjEnd != null
                && (zeitraum.Beginn.Date == wjBeg.Beginndatum.Date || zeitraum.Beginn.Day == 1)
                && (zeitraum.Ende.Date == wjEnd.Endedatum.Date || zeitraum.Ende.Day == DateTime.DaysInMonth(zeitraum.Ende.Year, zeitraum.Ende.Month)))
            { 
                Dictionary<long, Kontowert> kontenwertsummen;
                using (KontenwertManager kontenwertManager = new KontenwertManager(managerPool))
                {
                    // An empty id array and an empty function array are passed; with
                    // IgnorePersonenkonten only ledger accounts are requested.
                    kontenwertsummen = kontenwertManager.LoadKontenwerte(Array.Empty<long>(), mand.Id, zeitraum.Beginn, zeitraum.Ende, zeitraum.WertArt, IgnorePersonenkonten ? KontenTypen.Sachkonto : default(KontenTypen?), Array.Empty<Kontenfunktionen>(), CancellationToken);
                }
                foreach (Kontowert item in kontenwertsummen.Values)
                {
                    long kontoId = 0L;
                    long kontoIdArchiv = 0L;
                    // The loaded id is resolved against ledger accounts first, then debtors, then
                    // creditors; only a ledger account supplies an archive id.
                    Sachkonto sachkontoPg = sachkontenMandPg.FindKontoById(item.KontoId);
                    if (sachkontoPg != null)
                    {
                        kontoId = sachkontoPg.Id;
                        kontoIdArchiv = sachkontoPg.ArchivKontoId;
                    }
                    if (kontoId == 0L && debitorenMandPg != null)
                    {
                        kontoId = debitorenMandPg.FindKontoById(item.KontoId)?.Id ?? 0L;
                    }
                    if (kontoId == 0L && kreditorenMandPg != null)
                    {
                        kontoId = kreditorenMandPg.FindKontoById(item.KontoId)?.Id ?? 0L;
                    }
                    if (kontoId != 0L)
                    {
                        var kontenwert = new KontenwertSumme(item.EB, item.JvzHaben, item.JvzSoll, item.UmbHaben, item.UmbSoll);
                        // Add throws on a duplicate key. This happens if two loaded values resolve
                        // to the same account id, or if an account id matches an archive id that
                        // is already present.
                        kontenwerte.Add(kontoId, kontenwert);
                        // The archive id gets the same KontenwertSumme instance as the account,
                        // and only when no entry for it exists yet.
                        if (kontoIdArchiv > 0L && gliederung.ArchivKz != ArchivKennzeichnen.Hauptkonten && !kontenwerte.ContainsKey(kontoIdArchiv))
                        {
                            kontenwerte.Add(kontoIdArchiv, kontenwert);
                        }
                    }
                }
            }
            else
            {
                // Starts empty, so a value type with no mapping below gives an empty result.
                Dictionary<long, BuchungBilanzKontenwert> kontenwertsummen = new Dictionary<long, BuchungBilanzKontenwert>();
                using (BuchungBilanzManager buchungBilanzManager = new BuchungBilanzManager(managerPool))
                {
                    // When the period already asks for balance sheet display, this forces it on
                    // the load; otherwise a balance sheet display reported by the manager is
                    // written back to zeitraum.ConvertToBilanzType.
                    EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs> beforeLoadBuchungswerte = (_, e) =>
                    {
                        if (zeitraum.ConvertToBilanzType)
                            e.BuBiAnzeige = BuBiAnzeigeTypes.BIL;
                        else
                        {
                            switch (e.BuBiAnzeige)
                            {
                                case BuBiAnzeigeTypes.BIL:
                                    zeitraum.ConvertToBilanzType = true;
                                    break;
                            }
                        }
                    };
                    buchungBilanzManager.BeforeLoadBuchungswerte += beforeLoadBuchungswerte;
                    // The handler is removed in finally, so it is detached even when a load throws
                    // or is cancelled.
                    try
                    {
                        BuchungBilanzTypen buchungBilanzTyp = 0;
                        // Only three value types map to a booking total type; any other value
                        // leaves 0 and nothing is loaded.
                        switch (zeitraum.WertArt)
                        {
                            case KontenwertArt.SummeAlle:
                                buchungBilanzTyp = BuchungBilanzTypen.Alle;
                                break;
                            case KontenwertArt.SummeOhneEBSaldoaenderungen:
                                buchungBilanzTyp = BuchungBilanzTypen.OhneEBSaldoaenderungen;
                                break;
                            case KontenwertArt.SummeOhneEBUmbuchungen:
                                buchungBilanzTyp = BuchungBilanzTypen.OhneEBUmbuchungen;
                                break;
                        }
                        if (buchungBilanzTyp != 0)
                        {
                            // Either cost center ids or cost unit ids is enough to switch to the
                            // cost center query, which also takes the cross-year flag.
                            if (zeitraum.KostenstellenIds != null || zeitraum.KostentraegerIds != null)
                            {
                                kontenwertsummen = buchungBilanzManager.LoadKostenstellenwerte(Array.Empty<long>(), zeitraum.KostenstellenIds, zeitraum.KostentraegerIds, mand.Id, zeitraum.Beginn, zeitraum.Ende, buchungBilanzTyp, zeitraum.KostenstellenTraegerJahresuebergreifend, CancellationToken);
                            }
                            else
                            {
                                kontenwertsummen = buchungBilanzManager.LoadKontenwerte(Array.Empty<long>(), mand.Id, zeitraum.Beginn, zeitraum.Ende, buchungBilanzTyp, IgnorePersonenkonten ? KontenTypen.Sachkonto : default(KontenTypen?), Array.Empty<Kontenfunktionen>(), CancellationToken);
                            }
                        }
                    }
                    finally
                    {
                        buchungBilanzManager.BeforeLoadBuchungswerte -= beforeLoadBuchungswerte;
                    }
                }
                // Resolves accounts and archive ids in the same order as the balance branch above.
                foreach (BuchungBilanzKontenwert item in kontenwertsummen.Values)
                {
                    long kontoId = 0L;
                    long kontoIdArchiv = 0L;
                    Sachkonto sachkontoPg = sachkontenMandPg.FindKontoById(item.KontoId);
                    if (sachkontoPg != null)
                    {
                        kontoId = sachkontoPg.Id;
                        kontoIdArchiv = sachkontoPg.ArchivKontoId;
                    }
                    if (kontoId == 0L && debitorenMandPg != null)
                    {
                        kontoId = debitorenMandPg.FindKontoById(item.KontoId)?.Id ?? 0L;
                    }
                    if (kontoId == 0L && kreditorenMandPg != null)
                    {
                        kontoId = kreditorenMandPg.FindKontoById(item.KontoId)?.Id ?? 0L;
                    }
                    if (kontoId != 0L)
                    {
                        var kontenwert = new KontenwertSumme(item.EB, item.JvzHaben, item.JvzSoll, item.UmbHaben, item.UmbSoll);
                        kontenwerte.Add(kontoId, kontenwert);
                        if (kontoIdArchiv > 0L && gliederung.ArchivKz != ArchivKennzeichnen.Hauptkonten && !kontenwerte.ContainsKey(kontoIdArchiv))
                        {
                            kontenwerte.Add(kontoIdArchiv, kontenwert);
                        }
                    }
                }
            }
            return kontenwerte;
        }

        /// <summary>
        /// Returns an empty collection at once when unconsolidated and the mandant has no assets,
        /// without loading the mandant.
        /// </summary>
        protected virtual Vallalia.Anlag.Lib.AfaWgPositionCollection LoadMandantAfA(ManagerPool managerPool, long mandantId, bool konsolidiert, DateTime stichtag)
        {
            if (managerPool == null)
                throw new ArgumentNullException(nameof(managerPool));
            CancellationToken.ThrowIfCancellationRequested();
            AfaWirtschaftsgutManager afaWirtschaftsgutManager = managerPool.GetManager<AfaWirtschaftsgutManager>();
            if (!konsolidiert && !afaWirtschaftsgutManager.HasWirtschaftsgueter(mandantId))
            {
                return new AfaWgPositionCollection();
            }
            Mandant mand = CheckLoadMandant(managerPool, mandantId);
            // Ledger accounts are passed only for the main mandant; for any other mandant null is
            // passed.
            Sachkonten sachkontenMandPg = mandantId == mandantPgId ? CheckLoadSachkontenMandant(managerPool, mandantId, stichtag) : null;
            AfaAccessMandant afaAccessMandant = null;
            AfaWgPositionCollection tmp;
            using (AfaPositionenManager afaPositionenManager = new AfaPositionenManager(managerPool))
            {
                tmp = afaPositionenManager.GetPositionen(mand, afaAccessMandant, GliederungsdatenEnum.Wirtschaftsgut, konsolidiert, sachkontenMandPg);
            }
            return tmp;
        }

        /// <summary>
        /// Finds the consolidated mandant's fiscal year that contains the end date of the main
        /// fiscal year, falling back to one containing its start date. It also gets the account
        /// number suffix from the main year's import status and picks the chart of accounts for
        /// consolidated numbers.
        /// </summary>
        private void FindSuffixAndKonsoWj(ManagerPool managerPool, long konsoMandantId, Wirtschaftsjahr wjHaupt, out Wirtschaftsjahr wjKons, out Kontenplan konsPlan, out string nrSuffix)
        {
            Mandant konso = CheckLoadMandant(managerPool, konsoMandantId);
            wjKons = konso != null && wjHaupt != null ? konso.FindWirtschaftsjahr(wjHaupt.Endedatum) : null;
            if (wjKons == null)
                wjKons = konso != null && wjHaupt != null ? konso.FindWirtschaftsjahr(wjHaupt.Beginndatum) : null;
            konsPlan = null;
            nrSuffix = null;
            if (wjHaupt != null && IsWjKonso(wjHaupt))
            {
                // The suffix is only set when the parsed id is greater than zero; otherwise
                // nrSuffix stays null.
                Wirtschaftsjahr.ParseKonsoImportStatus(wjHaupt.KonsoImportStatus, out uint kmaId, out bool _);
                if (kmaId > 0)
                {
                    nrSuffix = Konto.GetMandantNummernSuffix(konso, kmaId);
                }
            }
            // The chart falls back in this order: the consolidated fiscal year's chart, the
            // consolidated mandant's current year chart, then the main year's chart.
            if (wjHaupt != null)
                konsPlan = wjHaupt.Kontenplan;
            if (wjKons != null && wjKons.Kontenplan != null)
            {
                konsPlan = wjKons.Kontenplan;
            }
            else if (konso != null && konso.AktuellesWirtschaftsjahr != null && konso.AktuellesWirtschaftsjahr.Kontenplan != null)
            {
                konsPlan = konso.AktuellesWirtschaftsjahr.Kontenplan;
            }
        }
        /// <summary>
        /// Matches a consolidated account to a main account, first by its number in the
        /// consolidated chart, with the suffix appended when one exists, looked up in the main
        /// chart. If that fails, only the first matching fallback is tried: the same archive id,
        /// the archive id of the account named by KonsoKontoId, or the number when both years use
        /// the same chart.
        /// </summary>
        private static Sachkonto FindHauptKontoByKonsoKonto(Sachkonten hauptKonten, Sachkonten konsoKonten, Sachkonto konsoKonto, Wirtschaftsjahr wjHaupt, Wirtschaftsjahr wjKons, Kontenplan konsPlan, string nrSuffix)
        {
            Sachkonto hauptKonto = null;
            string kontonummerKons = konsoKonto.GetKontonummer(konsPlan.Nummer);
            if (!string.IsNullOrEmpty(kontonummerKons))
            {
                if (!string.IsNullOrEmpty(nrSuffix))
                {
                    hauptKonto = hauptKonten.FindKontoByPlan(wjHaupt.Kontenplan.Nummer, kontonummerKons + nrSuffix);
                }
                else
                {
                    hauptKonto = hauptKonten.FindKontoByPlan(wjHaupt.Kontenplan.Nummer, kontonummerKons);
                }
            }
            if (hauptKonto == null)
            {
                if (konsoKonto.ArchivKontoId > 0L)
                {
                    // Returns the first main account whose archive id equals the consolidated
                    // account's archive id.
                    hauptKonto = hauptKonten.Find(item => item.ArchivKontoId == konsoKonto.ArchivKontoId);
                }
                else if (konsoKonto.CurrentDaten.KonsoKontoId > 0L)
                {
                    Sachkonto knsk = konsoKonten.FindKontoById(konsoKonto.CurrentDaten.KonsoKontoId);
                    if (knsk != null && knsk.ArchivKontoId > 0L)
                    {
                        hauptKonto = hauptKonten.Find(item => item.ArchivKontoId == knsk.ArchivKontoId);
                    }
                }
                else if (wjHaupt != null && wjHaupt.Kontenplan != null && wjKons != null && wjKons.Kontenplan != null && wjHaupt.Kontenplan.Nummer == wjKons.Kontenplan.Nummer)
                {
                    hauptKonto = hauptKonten.FindKontoByPlan(wjHaupt.Kontenplan.Nummer, konsoKonto.GetKontonummer(wjHaupt.Kontenplan.Nummer));
                }
            }
            return hauptKonto;
        }

        /// <summary>
        /// Loads a mandant's accounts once, with their assignments and data positions, and caches
        /// them before building the lookups. For a mandant other than the main one it also maps
        /// each consolidated account to its main account. For every mandant it groups accounts
        /// under their compression account valid at the key date.
        /// </summary>
        private Sachkonten CheckLoadSachkontenMandant(ManagerPool managerPool, long mandantId, DateTime stichtag)
        {
            if (managerPool == null)
                throw new ArgumentNullException(nameof(managerPool));
            if (!sachkontenMandant.TryGetValue(mandantId, out Sachkonten sachkonten))
            {
                sachkonten = LoadMandantSachkonten(managerPool, mandantId);
                SachkontenManager sachkontenManager = managerPool.GetManager<SachkontenManager>();
                sachkontenManager.LoadKontenzuordnungen(sachkonten, false);
                sachkontenManager.LoadSachkontodatenDavonPositionen(sachkonten, false, CancellationToken);
                // The accounts are cached before the main mandant is loaded below, so the
                // recursive call for the main mandant does not reach this mandant's branch.
                sachkontenMandant.Add(mandantId, sachkonten);

                if (mandantId != mandantPgId) // Eigener Kontenplan für konsolidierter Mandant
                {
                    Mandant hauptmand = CheckLoadMandant(managerPool, mandantPgId);
                    // The main fiscal year comes from the key date; with DateTime.MinValue or no
                    // matching year the current fiscal year is used.
                    Wirtschaftsjahr wjHaupt = hauptmand != null && stichtag != DateTime.MinValue ? hauptmand.FindWirtschaftsjahr(stichtag) : null;
                    if (wjHaupt == null && hauptmand != null)
                        wjHaupt = hauptmand.AktuellesWirtschaftsjahr;
                    FindSuffixAndKonsoWj(managerPool, mandantId, wjHaupt, out Wirtschaftsjahr wjKons, out Kontenplan konsPlan, out string nrSuffix);

                    // Recursion goes at most one level, because the main mandant id skips this
                    // branch.
                    Sachkonten sachkontenHaupt = CheckLoadSachkontenMandant(managerPool, mandantPgId, stichtag);
                    Dictionary<long, List<Sachkonto>> sachkontenArchiv = new Dictionary<long, List<Sachkonto>>();
                    sachkontenKonsMandanten.Add(mandantId, sachkontenArchiv);

                    foreach (Sachkonto konsoKonto in sachkonten)
                    {
                        // Consolidated accounts without a matching main account are left out of
                        // the lookup.
                        Sachkonto hauptKonto = FindHauptKontoByKonsoKonto(sachkontenHaupt, sachkonten, konsoKonto, wjHaupt, wjKons, konsPlan, nrSuffix);
                        if (hauptKonto != null)
                        {
                            if (!sachkontenArchiv.TryGetValue(hauptKonto.Id, out List<Sachkonto> unterkonten))
                            {
                                unterkonten = new List<Sachkonto>();
                                sachkontenArchiv.Add(hauptKonto.Id, unterkonten);
                            }
                            unterkonten.Add(konsoKonto);
                        }
                    }
                }

                sachkontenVerdichtungskonten.Add(mandantId, new Dictionary<long, List<Sachkonto>>());
                foreach (Sachkonto konto in sachkonten)
                {
                    // Falls back to current data when the account has none for the key date.
                    Sachkontodaten kontodaten = konto.FindDaten(stichtag) ?? konto.CurrentDaten;
                    // An account that names itself, or names no compression account, is not
                    // grouped.
                    if (kontodaten.VerdichtungskontoId != 0L && konto.Id != kontodaten.VerdichtungskontoId)
                    {
                        Sachkonto verdichtungskonto = sachkonten.FindKontoById(kontodaten.VerdichtungskontoId);
                        if (verdichtungskonto == null)
                        {
                            // The compression id may be an archive id; if neither lookup finds an
                            // account, this account is skipped.
                            verdichtungskonto = sachkonten.FindKontoByArchivId(kontodaten.VerdichtungskontoId);
                            if (verdichtungskonto == null)
                                continue;
                        }
                        if (!sachkontenVerdichtungskonten[mandantId].TryGetValue(verdichtungskonto.Id, out List<Sachkonto> unterkonten))
                        {
                            // Groups are keyed by the found compression account's own id, even
                            // when it was found by archive id.
                            sachkontenVerdichtungskonten[mandantId].Add(verdichtungskonto.Id, unterkonten = new List<Sachkonto>());
                        }
                        unterkonten.Add(konto);
                    }
                }
            }
            return sachkonten;
        }

        /// <summary>
        /// Returns false with an empty list when the mandant's accounts are not loaded yet or the
        /// account has no sub-accounts; on success the caller gets its own copy of the list.
        /// </summary>
        public bool GetKontenFromVerdichtungskonto(long mandantId, long verdichtungskontoId, out List<Sachkonto> konten)
        {
            if (!sachkontenVerdichtungskonten.TryGetValue(mandantId, out Dictionary<long, List<Sachkonto>> dictVerdichtungskonten))
            {
                konten = new List<Sachkonto>();
                return false;
            }
            if (!dictVerdichtungskonten.TryGetValue(verdichtungskontoId, out List<Sachkonto> unterkonten))
            {
                konten = new List<Sachkonto>();
                return false;
            }
            konten = new List<Sachkonto>(unterkonten);
            return konten.Count > 0;
        }

        protected virtual Sachkonten LoadMandantSachkonten(ManagerPool managerPool, long mandantId)
        {
            if (managerPool == null)
                throw new ArgumentNullException(nameof(managerPool));
            CancellationToken.ThrowIfCancellationRequested();
            return managerPool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantId, CancellationToken);
        }

        /// <summary>
        /// Wraps the loaded debtors in a new list and stamps it with the current time as display
        /// date and the key date as the last check date for default accounts.
        /// </summary>
        protected virtual PersonenkontoSimpleList LoadMandantDebitoren(ManagerPool managerPool, long mandantId, DateTime stichtag)
        {
            if (managerPool == null)
                throw new ArgumentNullException(nameof(managerPool));
            CancellationToken.ThrowIfCancellationRequested();
            return new PersonenkontoSimpleList(managerPool.GetManager<PersonenkontenManager>().LoadPersonenkontenSimpleMandant(mandantId, KontenTypen.Debitor, stichtag, CancellationToken).Values)
            {
                KontenDate =
                {
                    [KontenDatesTypes.Anzeige] = DateTime.Now,
                    [KontenDatesTypes.LetztesCheckdatumVorgabekonten] = stichtag,
                }
            };
        }
        
        #endregion Public Methods
    }
}
