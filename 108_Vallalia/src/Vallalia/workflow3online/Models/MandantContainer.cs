/*
 * Caches reference data for one Mandant and loads each set from the IDataModel the first time it
 * is asked for. The Load methods fill private fields that the matching properties read, so a
 * property returns an empty collection until its Load call has run. The current fiscal year is
 * fetched once. Its end date is the reference date for creditor, debtor and address loads, with
 * today as the fallback. Sachbearbeiter are cached by Kuerzel and can be replaced by a
 * permission-filtered set. Address details are filled on a thread-pool thread, but only after
 * Adressen has built the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using DrariRia;
using vallalia.workflow3.ui.Interfaces;
using vallalia.workflow3.ui.Models;
using KontoModel = vallalia.workflow3.ui.Models.KontoModel;

namespace vallalia.workflow3online.Models
{
    [Serializable]
    public sealed class MandantContainer : IMandantContainer
    {
        /// <summary>
        /// Source for every lazy load below; it is also the permission checker used by
        /// AlleSachbearbeiter.
        /// </summary>
        private readonly IDataModel _dataModel;

        private List<DisplayAdresse> _adressen;
        private bool _adressenLoaded;
        private Wirtschaftsjahr _aktuellesWirtschaftsjahr;
        private Dictionary<string, IMySachbearbeiter> _alleSachbearbeiters;
        private SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle> _kostenstellen;
        private SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle> _kostentraeger;
        private Dictionary<long, KontoModel> _kunden;
        private Dictionary<long, KontoModel> _lieferanten;
        private Dictionary<long, KontoModel> _sachkonten;

        public MandantContainer(IDataModel dataModel, Mandant mandant)
        {
            _dataModel = dataModel;
            Mandant = mandant;
        }

        /// <summary>
        /// Loads only once; a loaded result is kept for the life of the container, and nothing here
        /// clears it.
        /// </summary>
        public void LoadKostenstellen()
        {
            if (_kostenstellen != null)
            {
                return;
            }

            _kostenstellen = _dataModel.LoadKostenstellenMandant(Mandant.Id);
        }

        public void LoadKostentraeger()
        {
            if (_kostentraeger != null)
            {
                return;
            }

            _kostentraeger = _dataModel.LoadKostentraegerMandant(Mandant.Id);
        }

        /// <summary>
        /// With reload true the dictionary is fetched again even if cached; the key year is the
        /// current FiBu year, which may itself be null.
        /// </summary>
        public void LoadSachkonten(bool reload = false)
        {
            if (_sachkonten != null && !reload)
            {
                return;
            }

            _sachkonten = _dataModel.LoadSachkontenMandant(Wirtschaftsjahr, false);
        }

        /// <summary>
        /// A fresh dictionary replaces the old one when purgeCache is set, so entries that no
        /// longer come back from LoadKreditoren disappear; a later duplicate Id overwrites an
        /// earlier one.
        /// </summary>
        public void LoadLieferanten(bool purgeCache)
        {
            if (_lieferanten != null && !purgeCache)
            {
                return;
            }

            _lieferanten = new Dictionary<long, KontoModel>();

            foreach (Vallalia.Rechnungswesen.Kreditor kreditor in
                _dataModel.LoadKreditoren(Mandant.Id, WirtschaftsjahrEnde ?? DateTime.Today))
            {
                _lieferanten[kreditor.Id] = new WfKonto(kreditor);
            }
        }

        /// <summary>
        /// Unlike LoadLieferanten there is no purge flag, so debtors stay as first loaded.
        /// </summary>
        public void LoadKunden()
        {
            if (_kunden != null)
            {
                return;
            }

            _kunden = new Dictionary<long, KontoModel>();

            foreach (Vallalia.Rechnungswesen.Debitor debitor in
                _dataModel.LoadDebitoren(Mandant.Id, WirtschaftsjahrEnde ?? DateTime.Today))
            {
                _kunden[debitor.Id] = new WfKonto(debitor);
            }
        }

        public Mandant Mandant { get; }

        /// <summary>
        /// When nothing is loaded, each read returns a new empty dictionary, so anything added to
        /// it is lost on the next read.
        /// </summary>
        public Dictionary<long, KontoModel> Sachkonten => _sachkonten ?? new Dictionary<long, KontoModel>();

        public SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle> Kostenstellen
            => _kostenstellen ?? new SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle>();

        public SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle> Kostentraeger
            => _kostentraeger ?? new SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle>();

        public Dictionary<long, KontoModel> Lieferanten => _lieferanten ?? new Dictionary<long, KontoModel>();
        public Dictionary<long, KontoModel> Kunden => _kunden ?? new Dictionary<long, KontoModel>();

        /// <summary>
        /// Cached after the first non-null result; if the data model returns null, the next read
        /// queries it again.
        /// </summary>
        public Wirtschaftsjahr AktuellesWirtschaftsjahrFiBu =>
            _aktuellesWirtschaftsjahr ?? (_aktuellesWirtschaftsjahr = _dataModel.AktuellesWirtschaftsJahrFibu(Mandant));

        public long Id => Mandant.Id;
        public long Nummer => Mandant.Nummer;
        public string Name => Mandant.Bezeichnung;
        public DateTime? WirtschaftsjahrStart => AktuellesWirtschaftsjahrFiBu?.Beginndatum;
        public DateTime? WirtschaftsjahrEnde => AktuellesWirtschaftsjahrFiBu?.Endedatum;
        public Wirtschaftsjahr Wirtschaftsjahr => AktuellesWirtschaftsjahrFiBu;

        /// <summary>
        /// Without an argument, returns the cached full list, loading it on first use. With an
        /// argument, replaces the cache with those entries that hold MandantWorkflow permission for
        /// this Mandant, so later calls without an argument return the filtered set.
        /// </summary>
        public List<IMySachbearbeiter> AlleSachbearbeiter(
            Dictionary<string, IMySachbearbeiter> mySachbearbeiters = null)
        {
            if (mySachbearbeiters == null && _alleSachbearbeiters == null)
            {
                LoadSachbearbeiters();
            }

            if (mySachbearbeiters != null)
            {
                // The permission check receives the Sachbearbeiter when set, otherwise the
                // Webuser. ToDictionary throws if two remaining entries share a Kuerzel.
                _alleSachbearbeiters = mySachbearbeiters.Values
                    .Where(s => _dataModel.CheckPermission(s.Sachbearbeiter ?? (object) s.Webuser as Vallalia.Security.IEntity,
                        Vallalia.Security.MandantPrivilege.MandantWorkflow, Mandant.Id))
                    .ToDictionary(k => k.Kuerzel, v => v);
            }

            return _alleSachbearbeiters.Values.ToList();
        }

        /// <summary>
        /// The getter runs only while _adressen is null; later calls ignore the getter passed in
        /// and return the first list.
        /// </summary>
        public List<DisplayAdresse> Adressen(Func<DateTime, List<DisplayAdresse>> getter) =>
            _adressen ?? (_adressen = getter(WirtschaftsjahrEnde ?? DateTime.Today));

        /// <summary>
        /// Does nothing until Adressen has produced a list, and starts the background load at most
        /// once per container.
        /// </summary>
        public void LoadAdressenDaten(Dispatcher dispatcher)
        {
            if (_adressen == null || _adressenLoaded)
            {
                return;
            }

            _adressenLoaded = true;
            // The flag is set before queuing, so a second call made while the worker is still
            // running does not queue another worker.
            System.Threading.ThreadPool.QueueUserWorkItem(LoadAdressenDatenWorker, dispatcher);
        }

        public Vallalia.Rechnungswesen.Kostenstelle GetKostenStelle(long kostenStellennummer)
        {
            // Searches by the Kostenstelle's own Nummer rather than by dictionary key, in a linear
            // scan; returns null when there is no match or nothing is loaded.
            return Kostenstellen.FirstOrDefault(k => k.Value.Nummer == kostenStellennummer).Value;
        }

        private void LoadSachbearbeiters()
        {
            if (_alleSachbearbeiters == null)
            {
                // ToDictionary throws if two Sachbearbeiter share a Kuerzel.
                _alleSachbearbeiters = _dataModel.AlleSachbearbeiter().OrderBy(sb => sb.Nummer).
                    ToDictionary(k => k.Kuerzel, v => v);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; the Dispatcher is handed to each address so that LoadDaten
        /// can use it.
        /// </summary>
        private void LoadAdressenDatenWorker(object state)
        {
            if (!(state is Dispatcher dispatcher))
            {
                return;
            }

            _adressenLoaded = true;

            foreach (DisplayAdresse adresse in _adressen)
            {
                // Addresses take the fiscal year start as their date, whereas the list itself was
                // built with the year end.
                adresse.LoadDaten(_dataModel, AktuellesWirtschaftsjahrFiBu?.Beginndatum ?? DateTime.Today, dispatcher);
            }
        }
    }
}
