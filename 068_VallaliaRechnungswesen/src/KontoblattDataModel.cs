/*
 * Serves an account-sheet view for one mandant, fixed at construction, by forwarding nearly every
 * load and save to FibuClientService and shaping the results into the Kontenblatt models. Account
 * lookups share one per-year cache, a dictionary of Wirtschaftsjahr id to account id to
 * ISearchResult, which is always locked on itself. LazyKonto returns a cached account at once;
 * otherwise it queues the request for a background thread, which loads queued ids in batches
 * through Konten and hands each result to its callback. Privilege flags, user names,
 * Kostenstellen, templates and mandant options are fetched on first use and then served from
 * fields. GetBilanzBuchungen builds the booking list for one account, with lazy loaders for
 * documents and comments and with BelegNummer settled on main bookings. Document upload and
 * booking-creation members throw NotSupportedException.
 */
using Vallalia.Auswertungen.Framework.Providers;
using Vallalia.BusinessObjects.Beleg;
using Vallalia.BusinessObjects.Rechnungswesen;
using Vallalia.BusinessObjects.Stammdaten;
using Vallalia.Common.OsTools;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Kontenblatt.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Data.Properties;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;
using Vallalia.Rechnungswesen.BelegPreview;
using Vallalia.Rechnungswesen.BelegPreview.BelegPreviewServiceReference;
using Vallalia.Rechnungswesen.Buchungserfassung;
using Vallalia.Rechnungswesen.Lib;
using DrariRia;
using Vallalia.WebClientLib.Client;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Every mandant-scoped call uses the mandant passed to the constructor, so one instance never
    /// serves two mandants.
    /// </summary>
    internal sealed class KontoblattDataModel : IDataModel, IDisposable
    {
        private readonly FibuClientService _fibuClientService;


        /// <summary>
        /// Holds template bytes that LoadTemplate fetches, keyed by file name. The cache is given a
        /// two-minute time span.
        /// </summary>
        private readonly TimespannedCache _cache = new TimespannedCache(TimeSpan.FromMinutes(2.0));

        /// <summary>
        /// Outer key is the Wirtschaftsjahr id and inner key the account id. The caller's thread
        /// and the KontoLoader thread both read and write it, so every access in this class,
        /// including writes to an inner dictionary, sits inside lock on this outer dictionary.
        /// </summary>
        private readonly Dictionary<long, Dictionary<long, ISearchResult>> _wirtschaftsJahrKontenDict =
            new Dictionary<long, Dictionary<long, ISearchResult>>();

        /// <summary>
        /// Holds Kostenstellen per Wirtschaftsjahr id and then Kostenstelle id. Only
        /// SearchKostenstelleById reads or fills it.
        /// </summary>
        private readonly Dictionary<long, Dictionary<long, ISearchResult>> _wirtschaftsJahrSolmerexDict =
            new Dictionary<long, Dictionary<long, ISearchResult>>();

        /// <summary>
        /// Maps a Kürzel to the name the service returned for it. Entries are never removed, so a
        /// name is fetched at most once per instance.
        /// </summary>
        private Dictionary<string, string> _userNameCache = new Dictionary<string, string>();

        /// <summary>
        /// Pending LazyKonto requests, each carrying the year, the account id and the setter to
        /// call once the account is loaded. Access is guarded by lock on the queue itself.
        /// </summary>
        private Queue<(DrariRia.Wirtschaftsjahr wirtschaftsjahr, long kontoId, Action<KontoSearchResult> callback)> _kontoLoaderQueue =
            new Queue<(DrariRia.Wirtschaftsjahr wirtschaftsjahr, long kontoId, Action<KontoSearchResult> callback)>();

        /// <summary>
        /// LazyKonto sets this after enqueuing to wake KontoLoader. The loader resets it while
        /// still holding the queue lock, right after draining. A request enqueued later therefore
        /// sets it again and is not lost, and a Set that follows a drain only causes one pass with
        /// an empty batch.
        /// </summary>
        private System.Threading.ManualResetEvent _kontoLoaderStubser = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// This is the second handle KontoLoader waits on; signalling it makes the loader return at
        /// its next wait.
        /// </summary>
        private System.Threading.ManualResetEvent _kontoLoaderStopper = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// Created and started on the first LazyKonto call that misses the cache. It is a
        /// background thread, so it does not keep the process alive.
        /// </summary>
        private System.Threading.Thread _kontoLoader;

        private readonly DrariRia.Mandant _mandant;
        /// <summary>
        /// Opens and closes the document windows of a booking. Dispose sets it to null.
        /// </summary>
        private BuchungDokumenteWindowManager _buchungDokumenteWindowManager;
        /// <summary>
        /// Booking and owner from the last UpdateDokumentViewerByBuchung call. ShowDocumentViewer
        /// shows them again, and both are null until that first call.
        /// </summary>
        private BuchungBilanzSeperated _buchungForViewer;
        private IWin32Window _ownerForViewer;
        /// <summary>
        /// Loaded once in the constructor. HasAbstimmenPrivilege, HasKommentarePrivilege and
        /// CheckKommentarEditPermission read it.
        /// </summary>
        private readonly Vallalia.Data.Online.WebFibu.FibuPrivilege _fibuPrivilege;
        /// <summary>
        /// Only the five-parameter constructor assigns this. GetBilanzBuchungen calls it when
        /// loadOposInfo is true, so that case needs an instance built with it.
        /// </summary>
        private readonly OposClientService _oposClientService;
        /// <summary>
        /// Stays null until the first GetMandantOption call parses the server's JSON.
        /// SetMandantOption replaces it with a freshly fetched copy.
        /// </summary>
        private Dictionary<string, object> _mandantOptions;

        /// <summary>
        /// Makes a server call to load the mandant's privileges, so construction fails if that call
        /// fails.
        /// </summary>
        public KontoblattDataModel(FibuClientService fibuClientService, DrariRia.Mandant mandant, int loggedInSbNummer, string loggedInSbName)
        {
            _fibuClientService = fibuClientService;
            _mandant = mandant;
            LoggedInSbNummer = loggedInSbNummer;
            LoggedInSbName = loggedInSbName;
            _fibuPrivilege = _fibuClientService.LoadMandantPrivileges(mandant.Id);
            _buchungDokumenteWindowManager = new BuchungDokumenteWindowManager(fibuClientService);
        }

        /// <summary>
        /// Runs the four-parameter constructor first, then stores the OPOS service.
        /// </summary>
        public KontoblattDataModel(FibuClientService fibuClientService, OposClientService oposClientService, DrariRia.Mandant mandant, int loggedInSbNummer, string loggedInSbName) : this(fibuClientService, mandant, loggedInSbNummer, loggedInSbName)
        {
            _oposClientService = oposClientService;
        }
        /// <summary>
        /// The null check and the reset to null make a second Dispose call do nothing. Document
        /// windows are closed before the manager itself is disposed.
        /// </summary>
        public void Dispose()
        {
            if (_buchungDokumenteWindowManager == null)
                return;
            _buchungDokumenteWindowManager.CloseDokumente();
            _buchungDokumenteWindowManager.Dispose();
            _buchungDokumenteWindowManager = null;
        }

        public void CollectStatistics(int feature, int count)
        {
        }

        /// <summary>
        /// Returns the ids of accounts that have bookings in the given year for this mandant,
        /// limited to the three selected account kinds.
        /// </summary>
        public List<long> LoadBebuchteKonten(DrariRia.Wirtschaftsjahr wirtschaftsJahr, bool sachkonten, bool debitoren,
            bool kreditoren)
        {

            return _fibuClientService.LoadBebuchteKonten(_mandant.Id, wirtschaftsJahr.Id, sachkonten, debitoren, kreditoren);
        }

        /// <summary>
        /// Reloads one account from the server and replaces its entry in the year's cache. Nothing
        /// is loaded when that year has no cache dictionary yet. The result is always true.
        /// </summary>
        public bool RefreshSingeKonto(DrariRia.Wirtschaftsjahr wirtschaftsjahr, long kontoId)
        {
            using (new AutoStopwatch(this, 50, "Konten()"))
            {
                lock (_wirtschaftsJahrKontenDict)
                {
                    if (_wirtschaftsJahrKontenDict.TryGetValue(wirtschaftsjahr.Id, out var kontenImWj))
                    {
                        var konto = kontenImWj.FirstOrDefault(k => k.Key == kontoId);

                        foreach (var k in _fibuClientService.LoadKonten(wirtschaftsjahr.MandantId, new long[] { konto.Key }, true)) // guess: with the number assignments GetKontonummer reads
                        {
                            var sk = k.Value as Sachkonto;
                            // A Sachkonto's number and name depend on the year's Kontenplan
                            // number, with 0 when the year has none. Other account types use their
                            // own Nummer and BezeichnungFibu.
                            var kontoNummer = sk != null ? sk.GetKontonummer(wirtschaftsjahr.Kontenplan?.Nummer ?? 0) : k.Value.Nummer;
                            var kontoBezeichnung = sk != null
                                ? sk.GetKontoBezeichnungFibu((wirtschaftsjahr.Kontenplan?.Nummer ?? 0), false)
                                : k.Value.BezeichnungFibu;
                            // Funktion falls back to Undefiniert for any account that is not a
                            // Sachkonto.
                            var newKonto = new KontoSearchResult(k.Key, kontoNummer, kontoBezeichnung, k.Value.Typ, false,
                                (k.Value as Sachkonto)?.Funktion ?? Vallalia.Kontenfunktionen.Undefiniert, k.Value.BeginnKonto, k.Value.EndeKonto);

                            // The indexer overwrites the old entry, so the refreshed object
                            // replaces it for all later cache readers.
                            kontenImWj[newKonto.Id] = newKonto;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Values are cut off at a Stichtag over the year's begin and end dates, for this mandant.
        /// A null kontoIds is sent as an empty list. Each server value is copied field by field
        /// (EB, KontoId, JVZ and UMB Soll/Haben) into a Kontowert, keyed as the server keyed it.
        /// </summary>
        public Dictionary<long, Kontowert> LoadKontenwerte(DrariRia.Wirtschaftsjahr wirtschaftsJahr,
            Vallalia.BuchungBilanzTypen buchungBilanzTyp, IList<long> kontoIds = null)
        {
            // The using declaration keeps the stopwatch alive until the method returns, so the
            // whole load is timed.
            using var xxx = new AutoStopwatch(this, 50, "LoadKontenwerte({0},{1})",
                wirtschaftsJahr.Endedatum.ToShortDateString(), buchungBilanzTyp);
            return
                _fibuClientService.LoadKontenwerteStichtag(kontoIds ?? new List<long>(), _mandant.Id, wirtschaftsJahr.Beginndatum,
                    wirtschaftsJahr.Endedatum, buchungBilanzTyp).ToDictionary(kw => kw.Key,
                    kw =>
                        new Kontowert
                        {
                            EB = kw.Value.EB,
                            KontoId = kw.Value.KontoId,
                            JvzHaben = kw.Value.JvzHaben,
                            JvzSoll = kw.Value.JvzSoll,
                            UmbHaben = kw.Value.UmbHaben,
                            UmbSoll = kw.Value.UmbSoll
                        });
        }

        /// <summary>
        /// Loads the values of a single account by Wirtschaftsjahr id and maps them to Kontowert as
        /// LoadKontenwerte does.
        /// </summary>
        public Kontowert LoadKontenwert(long kontoId, DrariRia.Wirtschaftsjahr wirtschaftsJahr, Vallalia.BuchungBilanzTypen buchungBilanzTyp)
        {
            using (new AutoStopwatch(this, 50, "LoadKontenwert({0},{1},{2})", kontoId, wirtschaftsJahr.Id, buchungBilanzTyp))
            {
                var kontenwert =
                    _fibuClientService.LoadKontenwerteWirtschaftsjahr(new long[] { kontoId }, wirtschaftsJahr.Id, buchungBilanzTyp)
                        .ToDictionary(kw => kw.Key,
                            kw =>
                                new Kontowert
                                {
                                    EB = kw.Value.EB,
                                    KontoId = kw.Value.KontoId,
                                    JvzHaben = kw.Value.JvzHaben,
                                    JvzSoll = kw.Value.JvzSoll,
                                    UmbHaben = kw.Value.UmbHaben,
                                    UmbSoll = kw.Value.UmbSoll
                                });

                // Returns null when the server returned no entry, instead of a default pair's
                // value.
                return kontenwert.Count > 0 ? kontenwert.FirstOrDefault().Value : null;
            }
        }

        /// <summary>
        /// TryGetValue sets the out variable to null when the booking's original id has no entry.
        /// Bookings without OPOS entries therefore get null here.
        /// </summary>
        private List<Tuple<long, long>> GetOposIds(Dictionary<long, List<Tuple<long, long>>> opose, BuchungBilanzSeperated sep)
        {
            var oposIds = new List<Tuple<long, long>>();
            opose.TryGetValue(sep.BuchungOriginalId, out oposIds);
            return oposIds;
        }

        public List<DrariRia.Wirtschaftsjahr> LoadWirtschaftsJahre()
        {
            return _fibuClientService.LoadMandantWirtschaftsjahre(_mandant.Id);
        }

        /// <summary>
        /// Without a Stichtag this is the mandant's current year. With one, it is the first year of
        /// the mandant whose begin and end dates, both inclusive, enclose the Stichtag, or null
        /// when none does.
        /// </summary>
        private DrariRia.Wirtschaftsjahr LoadWirtschaftsJahrZuStichtag()
        {
            if (!Stichtag.HasValue)
            {
                return GetDefaultWirtschaftsJahr();
            }

            using (new AutoStopwatch(this, 50, "LoadWirtschaftsJahre"))
            {
                return _mandant.Wirtschaftsjahre.Find(w => Stichtag >= w.Beginndatum && Stichtag <= w.Endedatum);
            }
        }

        public bool UseStandardViewer => true;
        public bool IsAsp => true;
        public string AdsFolder => string.Empty;
        public bool HasAbstimmenPrivilege => _fibuPrivilege.KontoAbstimmen;
        private bool? _hasAdminPrivilege;
        /// <summary>
        /// The first read asks the server and stores the answer in the nullable field through the
        /// assignment inside ??. Later reads return the stored value without a call. The three
        /// flags below work the same way.
        /// </summary>
        public bool HasAdminPrivilege => (bool) (_hasAdminPrivilege ?? (_hasAdminPrivilege = _fibuClientService.Client.HasAdminPrivilege(MandantId)));
        private bool? _hasExportFibuRight;
        public bool HasExportFibuRight => (bool)(_hasExportFibuRight ?? (_hasExportFibuRight = _fibuClientService.Client.HasExportFibuRight(MandantId)));
        private bool? _hasExportAbschlussRight;
        public bool HasExportAbschlussRight => (bool)(_hasExportAbschlussRight ?? (_hasExportAbschlussRight = _fibuClientService.Client.HasExportAbschlussRight(MandantId)));
        private bool? _isThLizenz;
        public bool IsThLizenz => (bool) (_isThLizenz ?? (_isThLizenz = _fibuClientService.Client.IstTHLizenz()));
        public event EventHandler<DokumentsChangedEventArgs> DokumentsChanged;
        public event EventHandler<BuchungenChangedEventArgs> BuchungenChanged;

        public string SaveDocumentToTemp(Dokument dokument)
        {
            return string.Empty;
        }

        /// <summary>
        /// Remembers the booking and owner so that ShowDocumentViewer can show the same documents
        /// again later.
        /// </summary>
        public void UpdateDokumentViewerByBuchung(IWin32Window owner, BuchungBilanzSeperated buchung)
        {
            _buchungForViewer = buchung;
            _ownerForViewer = owner;
            _buchungDokumenteWindowManager.ShowDokumente(_ownerForViewer, _buchungForViewer, true);
        }

        public void UpdateDokumentViewerByDocuments(IWin32Window owner, List<PreviewDoc> dokuments)
        {
        }

        public void ShowDocumentViewer(IWin32Window owner)
        {
            _buchungDokumenteWindowManager.ShowDokumente(_ownerForViewer, _buchungForViewer, false);
        }

        public DrariRia.Wirtschaftsjahr GetDefaultWirtschaftsJahr()
        {
            return _mandant.AktuellesWirtschaftsjahr;
        }

        /// <summary>
        /// The template name is matched case-insensitively, and "exceltemplate" is the only known
        /// name. A new MemoryStream is returned on each call, and the caller owns it. Any other
        /// name throws InvalidEnumArgumentException.
        /// </summary>
        public Stream GetXslxTemplate(string templateName, string extension)
        {
            switch (templateName.ToLowerInvariant())
            {
                case "exceltemplate":
                    return new MemoryStream(Resources.ExcelTemplate);
                default:
                    throw new InvalidEnumArgumentException("Excel-Template " + templateName + " ist unbekannt");
            }
        }

        /// <summary>
        /// portraitMode picks the "Hoch" resource of each of the five parts. Unknown names return
        /// null here instead of throwing as GetXslxTemplate does.
        /// </summary>
        public string GetPrintTemplate(string templateName, string extension, bool portraitMode)
        {
            switch (templateName.ToLowerInvariant())
            {
                case "pageheader":
                    return portraitMode ? Resources.PageHeaderHoch : Resources.PageHeader;
                case "tableheader":
                    return portraitMode ? Resources.TableHeaderHoch : Resources.TableHeader;
                case "table":
                    return portraitMode ? Resources.TableHoch : Resources.Table;
                case "tablefooter":
                    return portraitMode ? Resources.TableFooterHoch : Resources.TableFooter;
                case "pagefooter":
                    return portraitMode ? Resources.PageFooterHoch : Resources.PageFooter;
            }

            return null;
        }

        public byte[] LoadTemplate(string fileName)
        {
            // Served from _cache by file name, so repeated requests within the cache's time span
            // make no server call.
            return _cache.GetObject(fileName, () => _fibuClientService.LoadTemplate(MandantId, fileName));
        }

        public Dictionary<long, KontenAbstimmung> LoadAbstimmungen(DrariRia.Wirtschaftsjahr wirtschaftsJahr, long kontoId)
        {
            return _fibuClientService.LoadAbstimmungenFuerKonto(wirtschaftsJahr.Id, kontoId);
        }

        public void SaveAbstimmungen(List<KontenAbstimmung> abstimmungen)
        {
            _fibuClientService.SaveAbstimmungen(MandantId, abstimmungen);
        }

        public void DeleteAbstimmungen(List<KontenAbstimmung> abstimmungen)
        {
            _fibuClientService.DeleteAbstimmungen(MandantId, abstimmungen);
        }

        /// <summary>
        /// A cache hit returns without a server call. On a miss the service's answer is stored,
        /// even null, so later calls for that Kürzel also skip the server. A null Kürzel throws
        /// from the dictionary.
        /// </summary>
        public string UserNameFrom(string kuerzel)
        {
            if (_userNameCache.TryGetValue(kuerzel, out var userName))
            {
                return userName;
            }

            userName = _fibuClientService.UserNameFrom(MandantId, kuerzel);
            _userNameCache[kuerzel] = userName;
            return userName;
        }

        #region Methoden für KontoAbstimmStatus

        public Dictionary<long, KontenAbstimmStatus> LoadAbtimmStatusse(long wirtschaftsJahrId)
        {
            return _fibuClientService.LoadAbtimmStatusse(wirtschaftsJahrId);
        }

        /// <summary>
        /// Returns true once the service call returns. The same holds for SaveAbstimmStatus.
        /// </summary>
        public bool DeleteAbstimmStatus(KontenAbstimmStatus abstimmStatus)
        {
            _fibuClientService.DeleteAbstimmStatus(MandantId, abstimmStatus.Id);
            return true;
        }

        public bool SaveAbstimmStatus(KontenAbstimmStatus abstimmStatus)
        {
            _fibuClientService.SaveAbstimmStatus(abstimmStatus);
            return true;
        }

        #endregion Methoden für KontoAbstimmStatus

        /// <summary>
        /// Builds a map from each non-deleted Steuerschluessel id to one SteuerSchluessel per entry
        /// in its Daten. Each entry carries the parent's Nummer together with its own rates, name
        /// and GueltigAb.
        /// </summary>
        public Dictionary<long, List<SteuerSchluessel>> LoadSteuerSchluessel()
        {
            Dictionary<long, List<SteuerSchluessel>> dict =
                new Dictionary<long, List<SteuerSchluessel>>();
            using (new AutoStopwatch(this, 150, "LoadSteuerSchluessel"))
            {
                foreach (Steuerschluessel steuerschluessel in _fibuClientService.LoadSteuerschluessel(new long[0]).Values.Where(s => !s.Geloescht).ToList()) // guess: no ids asks for all keys
                {
                    dict.Add(
                        steuerschluessel.Id,
                        steuerschluessel.Daten.Select(s => new SteuerSchluessel(s.Id, steuerschluessel.Nummer, s.Steuersatz,
                            s.SteuersatzRed, s.Bezeichnung, s.GueltigAb)).ToList());
                }
            }

            return dict;
        }

        public Buchungdetail LoadBuchungDetail(long buchungId)
        {
            var buchungDetail = _fibuClientService.LoadBuchungDetail(buchungId);
            // With a TH licence the detail is marked by SetHideTHH before it is returned. A null
            // detail is returned unchanged.
            if (buchungDetail != null && IsThLizenz)
            {
                buchungDetail?.SetHideTHH();
            }
            return buchungDetail;
        }

        /// <summary>
        /// Uses the mandantId argument, not this instance's mandant, and wraps the single booking
        /// id in an array.
        /// </summary>
        public List<BuchungKorrektur> LoadKorrekturen(long mandantId, Vallalia.BuchungBilanzTypen typ, long buchungId)
        {
            return _fibuClientService.LoadBuchungKorrekturen(mandantId, typ, new long[] { buchungId }, false) // guess: without the part bookings' corrections
                .Values.ToList();
        }

        public List<BuchungBilanzBase> Search(long mandantid, long wirtschaftsjahrId,
            string dateMode,
            DateTime startDate, DateTime endeDate, string betragMode, decimal startBetrag, decimal endeBetrag,
            string belegnummerMode, string belegnummer, string belegnumme2rMode, string belegnummer2,
            string erfassungstextMode, string erfassungstext)
        {
            return _fibuClientService.Search(mandantid, wirtschaftsjahrId, dateMode, startDate, endeDate, betragMode, startBetrag, endeBetrag, belegnummerMode, belegnummer, belegnumme2rMode, belegnummer2, erfassungstextMode, erfassungstext);
        }

        /// <summary>
        /// Loads the separated bookings of one account from von to bis and can add OPOS ids to
        /// them. Each booking becomes an ErfassungModel with lazy loaders for documents and
        /// comments. Main bookings take the BelegNummer of their parts, and the list is returned
        /// sorted by ErfassungsNummer.
        /// </summary>
        public List<Vallalia.Rechnungswesen.Kontenblatt.Lib.Models.ErfassungModel> GetBilanzBuchungen(long kontoId,
            DrariRia.Wirtschaftsjahr wirtschaftsJahr, DateTime von,
            DateTime bis, Vallalia.BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb, bool loadOposInfo)
        {
            using (new AutoStopwatch(this, 250, "GetBilanzBuchungen"))
            {
                Dictionary<long, List<BuchungBilanzSeperated>> buchungen;
                using (new AutoStopwatch(this, 100, "GetBilanzBuchungen::LoadBuchungenSeparat"))
                    buchungen = _fibuClientService.LoadBuchungenSeparat(
                        _mandant.Id, von, bis,
                        buchungBilanzTyp, new Vallalia.BuchungswertKennzeichen[0], new long[] { kontoId }, loadWithFibuToHbOrHbToSb, true); // guess: the main bookings come with their parts (settled below)

                if (loadOposInfo)
                {
                    using (new AutoStopwatch(this, 100, "GetBilanzBuchungen::LoadOposBelegByKontenIds"))
                        _oposClientService.LoadOposBelegByKontenIds(_mandant.Id, new long[] { kontoId });
                }

                // Starts empty so GetOposIds still works when no OPOS lookup runs.
                var opose = new Dictionary<long, List<Tuple<long, long>>>();
                if (buchungen.Count > 0)
                {
                    var buchungOriginalIds = new List<long>();
                    // Original ids are collected from every account key the server returned, not
                    // only kontoId.
                    foreach (var list in buchungen)
                    {
                        foreach (var buchungseperat in list.Value)
                        {
                            buchungOriginalIds.Add(buchungseperat.BuchungOriginalId);
                        }
                    }
                    // The repository is resolved for this call and disposed at the end of the
                    // block by the using declaration.
                    if (buchungOriginalIds.Count > 0 & loadOposInfo)
                    {
                        using var repo = Vallalia.Data.DataFactoryRegistrar.ResolveRepository<Vallalia.Data.Rechnungswesen.Repositories.IOposBelegRepository>();
                        opose = repo.GetExistingOposIdsByBuchungBilanzIds(buchungOriginalIds, System.Threading.CancellationToken.None);
                    }
                }
                var ret = new List<ErfassungModel>();
                {
                    List<BuchungBilanzSeperated> sepBuchungen;
                    // When the server returned nothing for kontoId, ret stays empty, and the steps
                    // below return an empty list.
                    if (buchungen.TryGetValue(kontoId, out sepBuchungen))
                    {
                        using var _ = new AutoStopwatch(this, 50, "GetBilanzBuchungen::LoadDocuments Loop");
                        // The same default search dates serve both the comment load and the empty
                        // fallback collection, so both cover the same range.
                        var searchDates = BuchungSearchDates.Default;
                        GliederungKontoKommentarCollection kommentare = null;
                        if (HasKommentarePrivilege)
                        {
                            // Only bookings flagged HasKommentare are asked for, with duplicate
                            // ids removed, so all comments come from one server call.
                            long[] buchungen2 = sepBuchungen.Where(b => b.HasKommentare).Select(b => b.BuchungId).Distinct().ToArray();
                            if (buchungen2.Length > 0)
                            {
                                kommentare = _fibuClientService.Client.LoadKommentare(wirtschaftsJahr.MandantId, wirtschaftsJahr.Id,
                                    searchDates, GliederungKontoKommentar.ReweKommentarZuordnung.Buchung, buchungen2.Box())
                                        .UnBox<GliederungKontoKommentarCollection>();
                            }
                        }

                        // An empty collection stands in when there is no privilege or nothing to
                        // load, so the comment lambda below never dereferences null.
                        if (kommentare == null)
                        {
                            kommentare = new GliederungKontoKommentarCollection(wirtschaftsJahr, searchDates);
                        }

                        foreach (var sep in sepBuchungen)
                        {
                            // Documents are fetched only when the model invokes the loader and the
                            // booking has documents, using the captured sep's DokumenteBuchungId.
                            // Comments are enumerated from the preloaded collection as of the
                            // year's end date.
                            ret.Add(new ErfassungModel(sep, s =>
                            {
                                if (!s.HasDokumente) return null;
                                return _fibuClientService.LoadBuchungDokumente(sep.DokumenteBuchungId);
                            },
                            b => kommentare.EnumerateKommentare(GliederungKontoKommentar.ReweKommentarZuordnung.Buchung, b.BuchungId, wirtschaftsJahr.Endedatum),
                            GetOposIds(opose, sep)));
                        }
                    }

                    // A main booking is a model with HatTeilbuchungen, and its parts are the
                    // models with the same BuchungId without that flag. Parts "R1","R1" give the
                    // main booking "R1", and parts "R1","R2" give it an empty BelegNummer. With no
                    // parts, the count is 0 and the grouping count is 0, so its BelegNummer stays
                    // as it was.
                    var lstExistingHauptbuchung = GetExistingHauptbuchung(ret);
                    if (lstExistingHauptbuchung.Count > 0)
                    {
                        using var __ = new AutoStopwatch(this, 50, "GetBilanzBuchungen::Teilbuchungen Loop");
                        foreach (var pos in lstExistingHauptbuchung)
                        {
                            var teilbuchungen = GetTeilbuchungen(pos, ret).ToList();
                            if (teilbuchungen.Count == 1 || teilbuchungen.GroupBy(t => t.BelegNummer).Count() == 1)
                            {
                                pos.BelegNummer = teilbuchungen[0].BelegNummer;
                                continue;
                            }

                            if (teilbuchungen.Count > 1)
                            {
                                pos.BelegNummer = "";
                            }
                        }
                    }

                    // OrderBy is stable, so bookings with equal ErfassungsNummer keep the order
                    // the server returned.
                    return ret.OrderBy(b => b.ErfassungsNummer).ToList();
                }

            }
        }

        public int LoggedInSbNummer { get; }
        public string LoggedInSbName { get; }
        public long MandantId => _mandant.Id;
        public long MandantNummer => _mandant.Nummer;
        public string MandantName => _mandant.Bezeichnung;
        public bool LeistungsdatumAktiv => _mandant.LeistungsdatumAktiv;

        /// <summary>
        /// A lazy iterator, made concrete by the caller's ToList before any BelegNummer changes.
        /// </summary>
        private static IEnumerable<ErfassungModel> GetTeilbuchungen(ErfassungModel hauptbuchung, IEnumerable<ErfassungModel> lst)
        {
            foreach (var erfModel in lst)
            {
                if (erfModel.BuchungId == hauptbuchung.BuchungId && !erfModel.HatTeilbuchungen)
                {
                    yield return erfModel;
                }
            }
        }

        /// <summary>
        /// A null list gives an empty result, so the caller can test Count without a null check.
        /// </summary>
        private static List<ErfassungModel> GetExistingHauptbuchung(List<ErfassungModel> lst)
        {
            List<ErfassungModel> buchungen = new List<ErfassungModel>();
            if (lst == null)
            {
                return buchungen;
            }

            foreach (var erfModel in lst)
            {
                if (erfModel.HatTeilbuchungen)
                {
                    buchungen.Add(erfModel);
                }
            }

            return buchungen;
        }

        /// <summary>
        /// Cached ids are answered under the lock, and only the missing ids go to the server in one
        /// call made outside the lock. For example, ids [1,2,3] with 1 cached return 1 at once and
        /// load [2,3]. Ids the server does not return are absent from the result. The first call
        /// for a year registers an empty dictionary, so later callers and the loader share it.
        /// </summary>
        public Dictionary<long, ISearchResult> Konten(DrariRia.Wirtschaftsjahr wirtschaftsjahr, IList<long> kontoIds)
        {
            List<long> kontoIdsNichtImCache;
            Dictionary<long, ISearchResult> ret;
            Dictionary<long, ISearchResult> kontenImWj;
            lock (_wirtschaftsJahrKontenDict)
            {
                if (_wirtschaftsJahrKontenDict.TryGetValue(wirtschaftsjahr.Id, out kontenImWj))
                {
                    ret = kontenImWj.Where(kv => kontoIds.Contains(kv.Key)).ToDictionary(k => k.Key, k => k.Value);
                    kontoIdsNichtImCache = kontoIds.Where(i => !kontenImWj.ContainsKey(i)).ToList();
                }
                else
                {
                    ret = new Dictionary<long, ISearchResult>();
                    kontoIdsNichtImCache = kontoIds.ToList();
                    kontenImWj = new Dictionary<long, ISearchResult>();
                    _wirtschaftsJahrKontenDict[wirtschaftsjahr.Id] = kontenImWj;
                }
            }

            // When everything was cached, no server call is made.
            if (!kontoIdsNichtImCache.Any())
            {
                return ret;
            }

            foreach (var konto in _fibuClientService.LoadKonten(MandantId, kontoIdsNichtImCache, true)) // guess: as in RefreshSingeKonto
            {
                var sk = konto.Value as Sachkonto;
                var kontoNummer = sk != null ? sk.GetKontonummer(wirtschaftsjahr.Kontenplan?.Nummer ?? 0) : konto.Value.Nummer;
                var kontoBezeichnung = sk != null
                    ? sk.GetKontoBezeichnungFibu((wirtschaftsjahr.Kontenplan?.Nummer ?? 0), false)
                    : konto.Value.BezeichnungFibu;
                var newKonto = new KontoSearchResult(konto.Key, kontoNummer, kontoBezeichnung, konto.Value.Typ, false,
                    (konto.Value as Sachkonto)?.Funktion ?? Vallalia.Kontenfunktionen.Undefiniert, konto.Value.BeginnKonto, konto.Value.EndeKonto);

                ret[konto.Key] = newKonto;
                // Only the write takes the lock. The lookup and server call above run without it,
                // so other threads are not blocked during the load.
                lock (_wirtschaftsJahrKontenDict)
                {
                    kontenImWj[konto.Key] = newKonto;
                }
            }

            return ret;
        }

        /// <summary>
        /// Works like Konten but matches on the account Number. Missing numbers are searched across
        /// Debitoren, Kreditoren and archived Sachkonten, and every hit is added to the year's
        /// cache under its id.
        /// </summary>
        public List<ISearchResult> KontenByNummer(DrariRia.Wirtschaftsjahr wirtschaftsjahr, IList<string> kontoNummern)
        {
            List<string> kontoNrsNichtImCache;
            List<ISearchResult> ret;
            Dictionary<long, ISearchResult> kontenImWj;
            lock (_wirtschaftsJahrKontenDict)
            {
                if (_wirtschaftsJahrKontenDict.TryGetValue(wirtschaftsjahr.Id, out kontenImWj))
                {
                    ret = kontenImWj.Values.Where(v => kontoNummern.Contains(v.Number)).ToList();
                    // A number counts as missing when no cached value in the year carries it.
                    kontoNrsNichtImCache = kontoNummern.Where(i => kontenImWj.Values.All(v => v.Number != i)).ToList();
                }
                else
                {
                    ret = new List<ISearchResult>();
                    kontoNrsNichtImCache = kontoNummern.ToList();
                    kontenImWj = new Dictionary<long, ISearchResult>();
                    _wirtschaftsJahrKontenDict[wirtschaftsjahr.Id] = kontenImWj;
                }
            }

            if (!kontoNrsNichtImCache.Any())
            {
                return ret;
            }

            foreach (var konto in _fibuClientService.Search(wirtschaftsjahr.Id, null, 500, new KontoSearchParameters {IncludeDebitoren = true, IncludeKreditoren = true, IncludeSachkontenArchiv = true, Nummern = kontoNrsNichtImCache}))
            {
                ret.Add(konto.Value);
                lock (_wirtschaftsJahrKontenDict)
                {
                    kontenImWj[konto.Key] = konto.Value;
                }
            }

            return ret;
        }

        /// <summary>
        /// liefert das Konto zur kontoId
        /// </summary>
        /// <remarks>
        /// Aktuell wird das Konto aus dem _wirtschaftsJahrKontenDict geliefert, falls es dort nicht vorhanden ist, wird das Konto via ClientService geladen.
        /// </remarks>
        /// <param name="wirtschaftsjahr">des Mandanten</param>
        /// <param name="kontoId">Konto-Id</param>
        public ISearchResult Konto(DrariRia.Wirtschaftsjahr wirtschaftsjahr, long kontoId)
        {
            // Id 0 returns null without touching the cache or the server.
            if (kontoId == 0)
            {
                return null;
            }

            Dictionary<long, ISearchResult> kontenImMandant;
            ISearchResult ret;
            lock (_wirtschaftsJahrKontenDict)
            {
                if (_wirtschaftsJahrKontenDict.TryGetValue(wirtschaftsjahr.Id, out kontenImMandant) &&
                    kontenImMandant.TryGetValue(kontoId, out ret))
                {
                    return ret;
                }
            }

            // When the server returns nothing, FirstOrDefault on the empty dictionary yields a
            // default pair, so the result is null.
            return Konten(wirtschaftsjahr, new long[] { kontoId }).FirstOrDefault().Value;
        }

        /// <summary>
        /// Returns the cached account at once. Otherwise it returns null and queues the load, and
        /// setter is called later on the loader thread, not the caller's, once the account has
        /// arrived. The year's cache dictionary is created here if missing, and KontoLoader relies
        /// on it existing.
        /// </summary>
        public ISearchResult LazyKonto(DrariRia.Wirtschaftsjahr wirtschaftsjahr, long kontoId, Action<KontoSearchResult> setter)
        {
            using (new AutoStopwatch(this, 50, "LazyKonto()"))
            {
                if (kontoId == 0)
                {
                    return null;
                }

                lock (_wirtschaftsJahrKontenDict)
                {
                    if (!_wirtschaftsJahrKontenDict.TryGetValue(wirtschaftsjahr.Id, out var kontenImWj))
                    {
                        kontenImWj = _wirtschaftsJahrKontenDict[wirtschaftsjahr.Id] = new Dictionary<long, ISearchResult>();
                    }

                    if (kontenImWj.TryGetValue(kontoId, out var ret))
                    {
                        return ret;
                    }
                }

                if (_kontoLoader == null)
                {
                    _kontoLoader = new System.Threading.Thread(KontoLoader)
                    {
                        IsBackground = true
                    };

                    _kontoLoader.Start();
                }

                // The enqueue takes the queue lock, and the wake-up is signalled after the lock is
                // released.
                lock (_kontoLoaderQueue)
                {
                    _kontoLoaderQueue.Enqueue((wirtschaftsjahr, kontoId, setter));

                }
                _kontoLoaderStubser.Set();
            }

            return null;
        }

        /// <summary>
        /// Loops until the stop handle is signalled. Each wake-up drains the whole queue into one
        /// batch and loads it with one Konten call per Wirtschaftsjahr.
        /// </summary>
        private void KontoLoader()
        {
            System.Threading.WaitHandle[] waitHandlers = { _kontoLoaderStubser, _kontoLoaderStopper };
            while (true)
            {

                // WaitAny returns the index of the signalled handle in waitHandlers, and index 1
                // is _kontoLoaderStopper.
                if (System.Threading.WaitHandle.WaitAny(waitHandlers) == 1)
                    return;

                var batch = new List<(DrariRia.Wirtschaftsjahr wirtschaftsjahr, long kontoId, Action<KontoSearchResult> callback)>();
                lock (_kontoLoaderQueue)
                {
                    while (_kontoLoaderQueue.Any())
                    {
                        batch.Add(_kontoLoaderQueue.Dequeue());
                    }

                    _kontoLoaderStubser.Reset();
                }

                // Grouping uses the Wirtschaftsjahr's default equality, and each group yields one
                // Konten call for all its ids.
                foreach (var substituteForKontenGrouping in batch.GroupBy(w => w.wirtschaftsjahr))
                {


                    // Konten fills the per-year cache as well; it runs on this background thread,
                    // so every use of the cache dictionaries takes their lock; this thread holds
                    // it during no server call or callback.
                    var newKonten = Konten(substituteForKontenGrouping.Key,
                        substituteForKontenGrouping.Select(g => g.kontoId).ToList());

                    foreach (var konto in newKonten)
                    {
                        lock (_wirtschaftsJahrKontenDict)
                        {
                            // The outer indexer needs the year key, which LazyKonto created before
                            // queuing.
                            _wirtschaftsJahrKontenDict[substituteForKontenGrouping.Key.Id][konto.Key] = konto.Value;
                        }
                        // Every request for this id is answered, so duplicate LazyKonto calls each
                        // get their setter called. A value that is not a KontoSearchResult reaches
                        // the setter as null, and ids the server did not return get no call.
                        foreach (var item in substituteForKontenGrouping.Where(s => s.kontoId == konto.Key))
                        {
                            item.callback(konto.Value as KontoSearchResult);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty number returns null. Otherwise the year's cache is searched by Number, and on a
        /// miss KontenByNummer loads and caches the account.
        /// </summary>
        public ISearchResult KontoByNummer(DrariRia.Wirtschaftsjahr wirtschaftsjahr, string kontoNummer)
        {
            if (string.IsNullOrEmpty(kontoNummer))
            {
                return null;
            }

            Dictionary<long, ISearchResult> kontenImMandant;
            lock (_wirtschaftsJahrKontenDict)
            {
                if (_wirtschaftsJahrKontenDict.TryGetValue(wirtschaftsjahr.Id, out kontenImMandant))
                {
                    // Monitor locks are reentrant, so the lock that KontenByNummer takes again on
                    // this thread does not block.
                    return kontenImMandant.Values.FirstOrDefault(v => v.Number == kontoNummer) ??
                           KontenByNummer(wirtschaftsjahr, new string[] { kontoNummer }).FirstOrDefault();
                }
            }

            return KontenByNummer(wirtschaftsjahr, new string[] { kontoNummer }).FirstOrDefault();
        }

        /// <summary>
        /// The server search runs inside the lock. Accounts already cached are returned as the
        /// cached instance, so callers get the same objects that the other lookups hand out, and
        /// new hits are added to the cache.
        /// </summary>
        public IList<ISearchResult> SearchKonto(DrariRia.Wirtschaftsjahr wirtschaftsjahr, string searchText, int maxResults,
            bool sachkonten, bool debitoren, bool kreditoren)
        {
            using (new AutoStopwatch(this, 100, "SearchKonto()"))
            {
                List<ISearchResult> ret = new List<ISearchResult>();
                Dictionary<long, ISearchResult> kontenImJahr;
                lock (_wirtschaftsJahrKontenDict)
                {
                    if (!_wirtschaftsJahrKontenDict.TryGetValue(wirtschaftsjahr.Id, out kontenImJahr))
                    {
                        kontenImJahr = new Dictionary<long, ISearchResult>();
                        _wirtschaftsJahrKontenDict[wirtschaftsjahr.Id] = kontenImJahr;
                    }

                    foreach (
                        var kvkstsr in
                            _fibuClientService.SearchKonto(wirtschaftsjahr.Id, searchText, maxResults, sachkonten, debitoren,
                                kreditoren))
                    {
                        if (!kontenImJahr.ContainsKey(kvkstsr.Key))
                        {
                            kontenImJahr[kvkstsr.Key] = kvkstsr.Value;
                            ret.Add(kvkstsr.Value);
                        }
                        else
                        {
                            ret.Add(kontenImJahr[kvkstsr.Key]);
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Reads the cache only and never calls the server. It returns null when the year has no
        /// cache or the id is absent.
        /// </summary>
        public ISearchResult SearchKontoById(DrariRia.Wirtschaftsjahr wirtschaftsjahr, long id)
        {
            lock (_wirtschaftsJahrKontenDict)
            {
                if (_wirtschaftsJahrKontenDict.TryGetValue(wirtschaftsjahr.Id, out var kontenImJahr)) return kontenImJahr.Values.FirstOrDefault(v => v.Id == id);
            }
            return null;
        }

        /// <summary>
        /// Compares Number with the search text ignoring case under the current culture, and reads
        /// the cache only.
        /// </summary>
        public ISearchResult SearchKontoUnique(DrariRia.Wirtschaftsjahr wirtschaftsjahr, string searchText)
        {
            lock (_wirtschaftsJahrKontenDict)
            {
                if (_wirtschaftsJahrKontenDict.TryGetValue(wirtschaftsjahr.Id, out var kontenImJahr))
                    return kontenImJahr.Values.FirstOrDefault(v => v.Number.Equals(searchText, StringComparison.CurrentCultureIgnoreCase));
            }
            return null;
        }

        public IEnumerable<KeyValuePair<DrariRia.Wirtschaftsjahr, KontoSearchResult>> LoadKontenByWjRangeAndNummerRangeEx(RangeDescription rangeDescription, DateTime datumVon, DateTime datumBis, Vallalia.BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Id 0 returns null. Otherwise the server's answer is cached per year, even a null one, so
        /// a later lookup of the same id returns it without another call.
        /// </summary>
        public ISearchResult SearchKostenstelleById(DrariRia.Wirtschaftsjahr wirtschaftsjahr, long id)
        {
            if (id == 0)
            {
                return null;
            }

            Dictionary<long, ISearchResult> solmerexImWj;
            if (!_wirtschaftsJahrSolmerexDict.TryGetValue(wirtschaftsjahr.Id, out solmerexImWj))
            {
                _wirtschaftsJahrSolmerexDict[wirtschaftsjahr.Id] = solmerexImWj = new Dictionary<long, ISearchResult>();
            }

            ISearchResult ret;
            if (solmerexImWj.TryGetValue(id, out ret))
            {
                return ret;
            }

            ret =
                solmerexImWj[id] = _fibuClientService.SearchKostenstelle(wirtschaftsjahr.Id, wirtschaftsjahr.Endedatum, id);
            return ret;
        }

        /// <summary>
        /// Opens the Fibu window through the shared FibuWindowManager instance, for this instance's
        /// mandant.
        /// </summary>
        public void CallFibuMaske(DateTime stichtag, Vallalia.BuchungBilanzTypen bilanzTyp, long erfassungsId, bool korrekturmodus)
        {
            FibuWindowManager.Instance.ShowFibu(_mandant, stichtag, bilanzTyp, erfassungsId, korrekturmodus);
        }

        public bool IsBankKonto(DrariRia.Wirtschaftsjahr wirtschaftsjahr, long kontoId)
        {
            return true;
        }

        public bool HasKommentarePrivilege => _fibuPrivilege.ReweKommentare;

        public WpfImageIconManager WpfImageIconManager => throw new NotSupportedException();

        /// <summary>
        /// Recomputed on every read from the current Stichtag, so changing Stichtag changes this
        /// value.
        /// </summary>
        public DrariRia.Wirtschaftsjahr AktuellesWirtschaftsjahr => LoadWirtschaftsJahrZuStichtag();

        public bool HasActivePreviewWindow => false;

        public DateTime? Stichtag { get; set; }
        public bool IsSbClassicSb => false;

        public bool IsKontoModus => false;


        public bool CheckKommentarEditPermission(out string deniedMessage)
        {
            // The message is empty when editing is allowed, and the return value carries the same
            // privilege.
            deniedMessage = _fibuPrivilege.ReweKommentareBearbeiten ? "" : "Sie haben kein Recht, Kommentare zu bearbeiten.";
            return _fibuPrivilege.ReweKommentareBearbeiten;
        }

        public List<GliederungKontoKommentar> LoadKommentarHistory(long kommentarId)
        {
            return _fibuClientService.Client.LoadKommentarHistory(MandantId, kommentarId).UnBox<List<GliederungKontoKommentar>>();
        }

        /// <summary>
        /// The saved comments are merged back into the caller's objects by index, so this relies on
        /// the server answering with at least as many entries in the same order. A shorter answer
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void SaveKommentare(GliederungKontoKommentar[] kommentare)
        {
            var erg = _fibuClientService.Client.SaveKommentare(MandantId, kommentare.Box()).UnBox<GliederungKontoKommentar[]>();
            for (int i = 0; i < kommentare.Length; i++)
            {
                kommentare[i].Merge(erg[i], true);
            }
        }

        public Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object> LoadKommentareSettings()
        {
            return _fibuClientService.Client.LoadKommentareSettings(MandantId).UnBox<Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object>>();
        }

        public void SaveKommentareSettings(params KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>[] settings)
        {
            _fibuClientService.Client.SaveKommentareSettings(MandantId, settings.Box());
        }

        public object GetKommentarObject(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId)
        {
            return _fibuClientService.LoadKommentarObject(zuordnung, zuordnungObjektId);
        }

        /// <summary>
        /// Options are parsed once from the server's JSON and then read from _mandantOptions. A
        /// value already of type T is cast; otherwise its text is deserialized as T. Json.NET reads
        /// whole numbers as long, so for T int a stored 5 goes through "5" and comes back as int 5.
        /// A missing key, a null value or a null result all yield defaultValue.
        /// </summary>
        public T GetMandantOption<T>(string key, T defaultValue)
        {
            using var w = new AutoStopwatch(this, 100, "GetMandantOption()");
            if (_mandantOptions == null)
            {
                var options = _fibuClientService.Client.GetMandantOptions(MandantId);
                _mandantOptions = string.IsNullOrEmpty(options) ? new Dictionary<string, object>() : Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(options);
            }

            if (_mandantOptions.TryGetValue(key, out var val) && val != null)
            {
                T ret;
                if (val.GetType() == typeof(T))
                {
                    ret = (T) val;
                }
                else
                {
                    // Text that is not valid JSON for T makes JsonConvert throw, and the exception
                    // leaves this method.
                    ret = (T) Newtonsoft.Json.JsonConvert.DeserializeObject(val.ToString(), typeof(T));
                }

                if(ret == null)
                    ret = defaultValue;
                return ret;
            }

            return defaultValue;
        }
            
        /// <summary>
        /// Fetches the latest options from the server before setting the key, so other keys keep
        /// their stored values. The whole dictionary is then written back as JSON and also replaces
        /// the local copy.
        /// </summary>
        public void SetMandantOption<T>(string key, T value)
        {
            using var w = new AutoStopwatch(this, 100, "SetMandantOption()");
            var options = _fibuClientService.Client.GetMandantOptions(MandantId);
            _mandantOptions = string.IsNullOrEmpty(options) ? new Dictionary<string, object>() : Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(options);
            _mandantOptions[key] = value;
            _fibuClientService.Client.SetMandantOptions(MandantId, Newtonsoft.Json.JsonConvert.SerializeObject(_mandantOptions));
        }

        public IEnumerable<KeyValuePair<DrariRia.Wirtschaftsjahr, KontoSearchResult>> LoadKontenByWjRangeAndNummerRange(long kontoVon,
            long kontoBis, DateTime datumVon, DateTime datumBis, Vallalia.BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb)
        {
            using var w = new AutoStopwatch(this, 100, "LoadKontenByWjRangeAndNummerRange()");
            // Forwards the account and date ranges unchanged and unboxes the server's list of
            // year-to-account pairs.
            return _fibuClientService.Client.LoadKontenByWjRangeAndNummerRange(MandantId, kontoVon, kontoBis, datumVon,
                datumBis, buchungBilanzTyp, loadWithFibuToHbOrHbToSb).UnBox<List<KeyValuePair<DrariRia.Wirtschaftsjahr, KontoSearchResult>>>();
        }

        public Dictionary<long, List<KontoDokument>> LoadKontenDokumente(IList<long> kontoIds, bool includeDeleted, DrariRia.Wirtschaftsjahr wirtschaftsJahr = null)
        {

            return new Dictionary<long, List<KontoDokument>>();
            
        }

        /// <summary>
        /// This member and the document upload, attachment, Zinsbuchung and booking-creation
        /// members below throw NotSupportedException on every call.
        /// </summary>
        public bool CheckPermissionRewe(long mandantId, RewePermissionTypes permission, out string deniedText)
        {
            throw new NotSupportedException();
        }

        public void UpdateDokumentViewerByDocuments(IWin32Window owner, List<PreviewDoc> dokuments, object obj, DrariRia.Wirtschaftsjahr wirtschaftsjahr = null)
        {
        }

        public bool ShowOpenFileDialog(IWin32Window owner, string text, bool multiselect, out string[] filenames)
        {
            throw new NotSupportedException();
        }

        public bool SaveBuchungsDokumente(BuchungBilanzSeperated buchung, string[] filenames)
        {
            throw new NotSupportedException();
        }

        public bool AddBuchungsAttachement(BuchungBilanzSeperated buchung)
        {
            throw new NotSupportedException();
        }

        public bool AddBuchungsAttachement(BuchungBilanzSeperated buchung, StringCollection stringCollection)
        {
            throw new NotSupportedException();
        }

        public void TryFillKontenDokumente(Dictionary<long, KanzleiKontoDokument> documente)
        {
            throw new NotSupportedException();
        }

        public long SaveBuchungsDokument(long buchungsId, string file)
        {
            throw new NotSupportedException();
        }

        public void SaveBuchungsDokument(long buchungsId, long dokid)
        {
            throw new NotSupportedException();
        }

        public long SaveZinsbuchung(BuchungBilanzSeperated zinsbuchung, out List<string> err)
        {
            throw new NotSupportedException();
        }


        public BuchungBilanzSeperated CreateBuchungBilanzSeperated(DateTime datum, decimal betrag, long kontoId, long gegenKontoId,
    string text, Vallalia.Buchungscodes buchungscode, string htmlLog
        )
        {
            throw new NotSupportedException();
        }
    }
}
