/*
 * Acts as the bridge between the account-sheet views and IDataModel for the current client
 * (Mandant). It loads fiscal years, the accounts of a year with their balances and reconciliation
 * status, and the bookings of an account with split-booking links, tax keys and documents. Value
 * assignment on account nodes goes through the Dispatcher taken from the main window. Fiscal years
 * and tax keys are cached in fields on first use. The favorites and recently-used lists read those
 * cached fiscal years, so Wirtschaftsjahre must have run before LadeFavoriten or
 * LadeZuletztVerwendet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Vallalia.BusinessObjects.Lib.Types;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties;
using DrariRia;
using DrariRia.Lib.Interfaces;
using Newtonsoft.Json;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using DockingManager = Xceed.Wpf.AvalonDock.DockingManager;

// ReSharper disable ConvertPropertyToExpressionBody

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    internal sealed class SystemModel : Common.Ui.Models.SystemModel, IDisposable
    {
        /// <summary>
        /// Filled once by Wirtschaftsjahre and never reset. Later calls return this list even when
        /// passed a different KontoblattModel.
        /// </summary>
        private List<ITreeNode> _wirtschaftsjahre;
        /// <summary>
        /// Tax keys by id, each id holding a list of versions with a GueltigAb date. Loaded on the
        /// first SteuerSchluessel lookup with a non-zero id.
        /// </summary>
        private Dictionary<long, List<SteuerSchluessel>> _steuerSchluessels;

        /// <summary>
        /// Dispose sets this to null, and every load and save method here dereferences it.
        /// </summary>
        internal IDataModel       DataModel { get; private set; }

        /// <summary>
        /// The base model gets the main window's dispatcher, which LoadKontenwerte, LoadKontowert
        /// and LoadKontenDokumente use to apply loaded values.
        /// </summary>
        public SystemModel(IDataModel dataModel, WindowBaseExt mainWindow, OptionsModel optionsModel) : base(mainWindow.Dispatcher)
        {
            DataModel = dataModel;
            MainWindow = mainWindow;
            OptionsModel = optionsModel;
        }

        public WindowBaseExt      MainWindow   { get; private set; }
        public OptionsModel       OptionsModel { get; }
        public bool               ForcedShutdown { get; private set; }
        public DockingManager     DockingManager { private get; set; }

        [PublicAPI]
        public void Shutdown(bool force)
        {
            // ForcedShutdown is set before the window closes so close handlers can see it.
            ForcedShutdown = force;
            System.Windows.Application.Current.MainWindow.Close();
        }

        /// <summary>
        /// Because of the null-conditional call and the reset to null, a second Dispose does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            DataModel?.Dispose();
            DataModel = null;
        }

        /// <summary>
        /// Queries the booked account ids and stored reconciliation statuses, then builds one
        /// KontoNode per account and sorts them. Balances are then applied, and each status is
        /// attached to the node whose Id matches its KontoId.
        /// </summary>
        public List<ITreeNode> LoadKonten(WirtschaftsJahr jahr)
        {
            using (new AutoStopwatch(this, 250, nameof(LoadKonten)))
            {
                // Both trailing flags come from the inverted DebitorenKreditorenNichtVorladen
                // option, so one setting turns both on or off. The returned id list is reused as
                // the filter for the balance query.
                var bebuchteKonten = DataModel.LoadBebuchteKonten(jahr.Wirtschaftsjahr, true,
                                          !OptionsModel.DebitorenKreditorenNichtVorladen,
                                          ! OptionsModel.DebitorenKreditorenNichtVorladen);
                var abgestimmteKonten = DataModel.LoadAbtimmStatusse(jahr.Wirtschaftsjahr.Id);
                // Nodes are ordered by DisplayNummer with LogicalStringComparer.Instance rather
                // than by id.
                var konten = DataModel.Konten(jahr.Wirtschaftsjahr, bebuchteKonten)
                    .Select(k => new KontoNode(jahr, k.Value as KontoSearchResult))
                    .OrderBy(k => k.DisplayNummer, LogicalStringComparer.Instance)
                    .Cast<ITreeNode>()
                    .ToList();
                // Needs the node list already built, since it matches values to nodes by account
                // id.
                LoadKontenwerte(bebuchteKonten, konten);
                foreach (var abstimmStatus in abgestimmteKonten)
                {
                    // Linear search for each status. Statuses whose account is not in the list are
                    // ignored.
                    var konto = konten.OfType<KontoNode>().FirstOrDefault(k => k.Id == abstimmStatus.Value.KontoId);
                    if (konto != null)
                    {
                        konto.AbstimmStatus = new KontenAbstimmStatusEx(abstimmStatus.Value);
                    }
                }

                return konten;
            }
        }

        /// <summary>
        /// The number is passed to the data model as its decimal string. Returns null when nothing
        /// is found, otherwise a single node with its values loaded.
        /// </summary>
        public ITreeNode LoadKontoByNummer(WirtschaftsJahr jahr, long kontoNummer)
        {
            using (new AutoStopwatch(this, 250, $"{nameof(LoadKontoByNummer)}({kontoNummer})"))
            {
                var konten = DataModel.KontoByNummer(jahr.Wirtschaftsjahr, kontoNummer.ToString());
                if (konten == null) 
                    return null;
                // With the as cast, a result that is not a KontoSearchResult reaches KontoNode as
                // null.
                var konto = new KontoNode(jahr, konten as KontoSearchResult);
                LoadKontowert(konto);
                return konto;
            }
        }

        /// <summary>
        /// Same as LoadKontoByNummer but looks the account up by database id.
        /// </summary>
        public ITreeNode LoadKontoById(WirtschaftsJahr jahr, long kontoId)
        {
            using (new AutoStopwatch(this, 250, $"{nameof(LoadKontoById)}({kontoId})"))
            {
                var konten = DataModel.Konto(jahr.Wirtschaftsjahr, kontoId);
                if (konten == null) 
                    return null;
                var konto = new KontoNode(jahr, konten as KontoSearchResult);
                LoadKontowert(konto);
                return konto;
            }
        }

        public void DeleteAbstimmStatus(KontoDisplayModel konto)
        {
            // A status with Id 0 has not been stored yet, so there is nothing to delete.
            if (konto.KontoNode.AbstimmStatus == null || konto.KontoNode.AbstimmStatus.Id == 0)
                return;

            DataModel.DeleteAbstimmStatus(konto.KontoNode.AbstimmStatus.Other);
        }

        /// <summary>
        /// AbstimmStatus must be non-null here. Setting it to KeineAbstimmung removes the stored
        /// record instead of saving one. Any other status is saved with its source forced to
        /// Kontoblatt.
        /// </summary>
        public void SaveAbstimmStatus(KontoDisplayModel konto)
        {
            if (konto.KontoNode.AbstimmStatus.Status == AbstimmStatus.KeineAbstimmung)
            {
                DeleteAbstimmStatus(konto);
                return;
            }
            if (konto.KontoNode.AbstimmStatus.Quelle != Buchungsquellen.Kontoblatt)
            {
                konto.KontoNode.AbstimmStatus.Quelle = Buchungsquellen.Kontoblatt;
            }
            DataModel.SaveAbstimmStatus(konto.KontoNode.AbstimmStatus.Other);
        }
        
        /// <summary>
        /// Builds an id-to-node map; ToDictionary throws if two nodes share an Id. The fiscal year
        /// is taken from the first node, so all nodes are expected to belong to the same year.
        /// </summary>
        private void LoadKontenwerte(List<long> kontoIds, List<ITreeNode> konten)
        {
            if (konten == null || konten.Count == 0) return;
            var dict = konten.OfType<KontoNode>().ToDictionary(k => k.Id, k => k);
            var jahr = dict.First().Value.WirtschaftsJahr.Wirtschaftsjahr;
            // The LoadKontenwerte argument is evaluated before Dispatch is called, so the query
            // runs on the calling thread. Only the writes to the nodes go through the dispatcher.
            // For example, values for ids 5 and 9 with only node 5 in the map update node 5 and
            // skip 9.
            Dispatcher.Dispatch(
                (d, w) =>
                {
                    foreach (var wert in w)
                    {
                        if (dict.TryGetValue(wert.Key, out var konto))
                        {
                            konto.Saldo = wert.Value.Saldo;
                            konto.EbWert = wert.Value.EB;
                            konto.JvzHaben = wert.Value.JvzHaben;
                            konto.JvzSoll = wert.Value.JvzSoll;
                        }
                    }
                },
                dict,
                DataModel.LoadKontenwerte(jahr, BuchungBilanzTypen.Alle, kontoIds));
        }

        /// <summary>
        /// Single-account variant. The query runs right away, and the closure writes the entry
        /// whose key equals konto.Id.
        /// </summary>
        private void LoadKontowert(KontoNode konto)
        {
            if (konto == null) return;
            var jahr = konto.WirtschaftsJahr.Wirtschaftsjahr;
            var werte = DataModel.LoadKontenwerte(jahr, BuchungBilanzTypen.Alle, new List<long>() { konto.Id});
            Dispatcher.Dispatch(
                () =>
                {
                    foreach (var wert in werte)
                    {
                        if (wert.Key == konto.Id)
                        {
                            konto.Saldo = wert.Value.Saldo;
                            konto.EbWert = wert.Value.EB;
                            konto.JvzHaben = wert.Value.JvzHaben;
                            konto.JvzSoll = wert.Value.JvzSoll;
                        }
                    }
                });
        }

        /// <summary>
        /// Same pattern as LoadKontenwerte, but adds each account's documents to its node instead
        /// of setting balances.
        /// </summary>
        private void LoadKontenDokumente(List<long> kontoIds, List<ITreeNode> konten)
        {
            if (konten == null || konten.Count == 0) return;
            var dict = konten.OfType<KontoNode>().ToDictionary(k => k.Id, k => k);
            var jahr = dict.First().Value.WirtschaftsJahr.Wirtschaftsjahr;
            Dispatcher.Dispatch(
                (d, docs) =>
                {
                    foreach (var doc in docs)
                    {
                        if (dict.TryGetValue(doc.Key, out var konto))
                        {
                            konto.AddDokumenteRange(doc.Value);
                        }
                    }
                },
                dict,
                DataModel.LoadKontenDokumente(kontoIds, false, jahr));
        }

        /// <summary>
        /// Returns bookings from BuchungCache when present; purgeCache is passed into the lookup.
        /// Otherwise they are loaded and cached. A date range is used only when both von and bis
        /// are given; if either is null, the fiscal year's Start to Ende is used.
        /// </summary>
        public List<Buchung> LoadBuchungen(KontoDisplayModel kontoModel, WirtschaftsJahr wirtschaftsJahr, long kontoId, BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb, bool purgeCache, DateTime? von, DateTime? bis)
        {
            if (!BuchungCache.TryGetValue(wirtschaftsJahr.Id, kontoId, buchungBilanzTyp, loadWithFibuToHbOrHbToSb, purgeCache, out var erfassungsModelle))
            {
                erfassungsModelle = von == null || bis == null ?
                    DataModel.GetBilanzBuchungen(kontoId, wirtschaftsJahr.Wirtschaftsjahr, wirtschaftsJahr.Start, wirtschaftsJahr.Ende, buchungBilanzTyp, loadWithFibuToHbOrHbToSb, kontoModel.IsOposSpalteVisible) :
                    DataModel.GetBilanzBuchungen(kontoId, wirtschaftsJahr.Wirtschaftsjahr, von.Value, bis.Value, buchungBilanzTyp, loadWithFibuToHbOrHbToSb, kontoModel.IsOposSpalteVisible);
                BuchungCache.Add(wirtschaftsJahr.Id, kontoId, buchungBilanzTyp, loadWithFibuToHbOrHbToSb, erfassungsModelle);
            }
            var buchungen = erfassungsModelle.Select(s => new Buchung(kontoModel, wirtschaftsJahr, s)).ToList();

            // Links split parts to their main booking through the shared ErfassungsId, ordered by
            // TeilNummer. For example, a main booking with ErfassungsId 7 and parts numbered 2 and
            // 1 gets [1, 2], and part 2 is flagged IsLastTeilBuchung.
            foreach (var buchung in buchungen.Where(b => b.HasTeilBuchung))
            {
                buchung.TeilBuchungen = buchungen.Where(b => b.IsTeilBuchung && b.ErfassungsId == buchung.ErfassungsId).OrderBy(b => b.TeilNummer).ToList();
                foreach (var teil in buchung.TeilBuchungen)
                {
                    teil.HauptBuchung = buchung;
                }

                if (buchung.TeilBuchungen.Count > 0)
                    buchung.TeilBuchungen.Last().IsLastTeilBuchung = true;
            }

            // Runs after linking: a main booking that found no parts is shown as an ordinary
            // booking.
            foreach (var buchung in buchungen.Where(b => b.HasTeilBuchung && (b.TeilBuchungen == null || b.TeilBuchungen.Count == 0)))
            {
                buchung.HasTeilBuchung = false;
            }

            // Parts that matched no main booking lose their part flag and are shown on their own.
            foreach (var buchung in buchungen.Where(b => b.IsTeilBuchung && b.HauptBuchung == null))
            {
                buchung.IsTeilBuchung = false;
            }

            foreach (var buchung in buchungen)
            {
                // Each booking gets the tax key version valid on its own date. A zero id gives
                // null.
                buchung.SteuerSchluessel = SteuerSchluessel(buchung.BuchungBilanz.SteuerschluesselId, buchung.Datum);
            }

            // With purgeCache set, the node's booking documents are cleared before documents are
            // added again.
            if (BuchungCache.TryGetValueBuchungenMitDokumenten(wirtschaftsJahr.Id, kontoId, out var buchungenMitDokumenten))
            {
                if (purgeCache)
                {
                    kontoModel.KontoNode.ClearBuchungsDokumente();
                }
                Dictionary<BuchungBilanzSeperated, List<Dokument>> docs = null;
                var buchungIds = new List<long>();
                foreach (var erfassungsModel in buchungenMitDokumenten)
                {
                    if (docs == null)
                        docs = new Dictionary<BuchungBilanzSeperated, List<Dokument>>();
                    // Entries with an already-seen BuchungId are skipped, so each booking's
                    // documents are fetched once.
                    if (buchungIds.Contains(erfassungsModel.BuchungBilanzSeperated.BuchungId))
                        continue;
                    buchungIds.Add(erfassungsModel.BuchungBilanzSeperated.BuchungId);
                    docs.Add(erfassungsModel.BuchungBilanzSeperated, erfassungsModel.DokumenteGetter(erfassungsModel.BuchungBilanzSeperated).Values.ToList());
                    // The cumulative dictionary is passed on each iteration, so entries added in
                    // earlier iterations are passed again.
                    kontoModel.KontoNode.AddBuchungsDokumenteRange(docs);
                }
            }

            return buchungen;
        }

        /// <summary>
        /// An id of 0 means no tax key. An unknown id also gives null.
        /// </summary>
        internal SteuerSchluessel SteuerSchluessel(long steuerschluesselId, DateTime belegDatum)
        {
            if (steuerschluesselId == 0L)
                return null;
            if (_steuerSchluessels == null)
            {
                _steuerSchluessels = DataModel.LoadSteuerSchluessel();
            }

            if (!_steuerSchluessels.TryGetValue(steuerschluesselId, out var schluessel))
            {
                return null;
            }

            // Entries per key are taken to be ordered by GueltigAb ascending; the last one valid
            // on or before the booking date wins.
            return schluessel.LastOrDefault(s => s.GueltigAb <= belegDatum);
        }

        /// <summary>
        /// Loads on first call only, newest fiscal year first, and keeps the result for later calls
        /// and for restoring favorites.
        /// </summary>
        internal List<ITreeNode> Wirtschaftsjahre(KontoblattModel kontoblatt)
        {
            return _wirtschaftsjahre ?? (_wirtschaftsjahre = DataModel.LoadWirtschaftsJahre()
                            .Select(wj => new WirtschaftsJahr(kontoblatt, wj.Id, wj))
                            .OrderByDescending(w => w.Start)
                            .Cast<ITreeNode>()
                            .ToList());
        }

        public string MandantName => DataModel.MandantName;

        /// <summary>Makes the sheet the active document.</summary>
        public void BringToFront(KontoDisplayModel konto)
        {
            konto.Kontoblatt.CurrentKonto = konto;
        }

        /// <summary>
        /// The Favorites setting is a JSON object mapping MandantId to a JSON string that holds
        /// that client's list. An empty setting or a missing client yields an empty list. Unlike
        /// the save method, a deserialization error is not caught here.
        /// </summary>
        public List<KontoFavorit> LadeFavoriten()
        {
            var raw = Settings.Default.Favorites;
            var dict = string.IsNullOrEmpty(raw)
                ? new Dictionary<long, string>()
                : JsonConvert.DeserializeObject<Dictionary<long, string>>(raw);

            if (!dict.TryGetValue(DataModel.MandantId, out var favoritenJson))
                return new List<KontoFavorit>();

            var favoriten = JsonConvert.DeserializeObject<List<KontoFavorit>>(favoritenJson);

            // Wirtschaftsjahr-Referenzen wiederherstellen
            foreach (var fav in favoriten)
                fav.WirtschaftsJahr = _wirtschaftsjahre.OfType<WirtschaftsJahr>()
                    .FirstOrDefault(wj => wj.Id == fav.WirtschaftsJahrId);

            return new List<KontoFavorit>(favoriten);
        }

        /// <summary>
        /// Read-modify-write of the shared setting, so entries stored for other clients are kept.
        /// Only this client's entry is replaced. Errors are traced and not rethrown, and there is
        /// no Settings.Default.Save call here.
        /// </summary>
        public void SaveFavoriten(List<KontoFavorit> favoriten)
        {
            try
            {
                var raw = Settings.Default.Favorites;
                var dict = string.IsNullOrEmpty(raw)
                    ? new Dictionary<long, string>()
                    : JsonConvert.DeserializeObject<Dictionary<long, string>>(raw);

                dict[DataModel.MandantId] = JsonConvert.SerializeObject(favoriten);
                Settings.Default.Favorites = JsonConvert.SerializeObject(dict);
            }
            catch (Exception ex)
            {
                Trace.TraceError($"{nameof(SystemModel)}::{nameof(SaveFavoriten)} failed: {ex.Formatted()}");
            }
        }

        /// <summary>
        /// Same storage scheme as LadeFavoriten but reads the LastUsed setting.
        /// </summary>
        public List<KontoFavorit> LadeZuletztVerwendet()
        {
            var raw = Settings.Default.LastUsed;
            var dict = string.IsNullOrEmpty(raw)
                ? new Dictionary<long, string>()
                : JsonConvert.DeserializeObject<Dictionary<long, string>>(raw);

            if (!dict.TryGetValue(DataModel.MandantId, out var favoritenJson))
                return new List<KontoFavorit>();

            var favoriten = JsonConvert.DeserializeObject<List<KontoFavorit>>(favoritenJson);

            // Wirtschaftsjahr-Referenzen wiederherstellen
            foreach (var fav in favoriten)
                fav.WirtschaftsJahr = _wirtschaftsjahre.OfType<WirtschaftsJahr>()
                    .FirstOrDefault(wj => wj.Id == fav.WirtschaftsJahrId);

            return new List<KontoFavorit>(favoriten);
        }

        /// <summary>
        /// Same as SaveFavoriten but writes the LastUsed setting.
        /// </summary>
        public void SaveZuletztVerwendet(List<KontoFavorit> favoriten)
        {
            try
            {
                var raw = Settings.Default.LastUsed;
                var dict = string.IsNullOrEmpty(raw)
                    ? new Dictionary<long, string>()
                    : JsonConvert.DeserializeObject<Dictionary<long, string>>(raw);

                dict[DataModel.MandantId] = JsonConvert.SerializeObject(favoriten);
                Settings.Default.LastUsed = JsonConvert.SerializeObject(dict);
            }
            catch (Exception ex)
            {
                Trace.TraceError($"{nameof(SystemModel)}::{nameof(SaveZuletztVerwendet)} failed: {ex.Formatted()}");
            }
        }
        /// <summary>
        /// Uses the last editor's name and falls back to the creator when GeaendertVon is null or
        /// empty.
        /// </summary>
        public string SbFromDb(BaseObject dbObject) => DataModel.UserNameFrom(string.IsNullOrEmpty(dbObject.GeaendertVon) ? dbObject.ErstelltVon : dbObject.GeaendertVon);
        /// <summary>
        /// DateTime.MinValue counts as unset. GeaendertAm wins, then ErstelltAm, and null is
        /// returned when both are unset.
        /// </summary>
        public DateTime? DatumFromDb(BaseObject dbObject) => dbObject.GeaendertAm == DateTime.MinValue ? dbObject.ErstelltAm == DateTime.MinValue ? null as DateTime? : dbObject.ErstelltAm : dbObject.GeaendertAm;
    }
}
