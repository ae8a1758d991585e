/*
 * Serves as the online data model for the bank-statement manager. Nearly every load and save goes
 * through the Kam service of a FibuClientService: arguments are packed with
 * TransportCompressor.Box and replies are unpacked with UnBox. Construction fixes Mandant and
 * Wirtschaftsjahr, and DefineZeitraum then derives Stichtag; most service calls send both
 * Wirtschaftsjahr.Id and Stichtag. The model keeps local caches of named accounts, user names,
 * configuration values, settings, privileges and comments, and several edit methods evict cache
 * entries so later reads fetch fresh data. The streamed loaders read tagged records and pass them
 * to caller callbacks until a Finish record or the end of the stream. After Dispose the service
 * reference is null, so no further call may follow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Forms;
using Vallalia.Applications;
using Vallalia.BusinessObjects;
using Vallalia.Common.OsTools.Configurations;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Io;
using Vallalia.Common.OsTools.Io.Networking;
using Vallalia.Common.OsTools.Reflection;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Stammdaten;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Kanzlei;
using Vallalia.Korrespondenz.Controls;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen.Kommentare;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.Kontoblatt;
using Vallalia.Rechnungswesen.Maske.Dokumente;
using Vallalia.Rechnungswesen.UI2.Addins;
using Vallalia.Rechnungswesen.UI2.Properties;
using DrariRia;
using DrariRia.UI.Views.Starters;
using Vallalia.WebClientLib.WebFibu42;
using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen.Kontoauszugsmanager
{
    /// <summary>
    /// Implements IDataModel for the bank-statement manager and IKommentareManagement for comments.
    /// The comment members are implemented explicitly, so callers reach them only through the
    /// interface.
    /// </summary>
    internal sealed class KontoauszugsmanagerDataModel : IDataModel, IKommentareManagement
    {
        #region Felder

        private FibuClientService _fibuClientService;
        private FibuPrivilege _privileges;
        private KAMMandantSettings _mandantSettings;
        private GlobalKamOptions _globalOptions;
        /// <summary>
        /// Holds the requested date after it has been clamped into the business year. Stichtag is
        /// derived from it and can differ, because it falls back to the year's end date unless the
        /// UseBuchungszeitraum setting is on.
        /// </summary>
        private DateTime _stichtagIntern;
        /// <summary>
        /// Caches accounts by account id. Konten fills it from the service, and streamed NamedKonto
        /// records fill it in LoadAuszuegeAndOrdneZu. ShowStammdatenKonto and
        /// UpdateStammdatenPersonenkonto evict entries after an edit.
        /// </summary>
        private readonly Dictionary<long, INamedKonto> _kontenCache = new Dictionary<long, INamedKonto>();
        private readonly Dictionary<string, string> _userNameFromCache = new Dictionary<string, string>();
        /// <summary>
        /// Caches configuration values in nested levels: per-Mandant flag, then user, then program,
        /// then section, then key. A null name at any level is stored under the empty string, so
        /// null and "" share one entry.
        /// </summary>
        private readonly Dictionary<bool, Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, object>>>>> _configCache = new Dictionary<bool, Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, object>>>>>();
        /// <summary>
        /// Is the single comment cache for this Mandant. The constructors create it, and the
        /// IKommentareManagement members fill, replace and clear its entries.
        /// </summary>
        private readonly GliederungKontoKommentarCollection _kommentareCache;
        private IDataFactory _dataFactory;

        #endregion

        #region Bausteineintrag

        /// <summary>
        /// Requires at least one of mandant and wirtschaftsjahr. With only a year, the Mandant is
        /// loaded from the year's MandantId, and the year must be in that Mandant's list. With only
        /// a Mandant, a year is chosen and its Fibu mask must be active. Finally the comment cache
        /// is built and Stichtag is derived from stichtag.
        /// </summary>
        public KontoauszugsmanagerDataModel(FibuClientService fibuClientService, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag)
        {
            // Throws only when both arguments are null, and names mandant as the missing one.
            if (mandant == null && wirtschaftsjahr == null) throw new ArgumentNullException(nameof(mandant));
            _fibuClientService = fibuClientService ?? throw new ArgumentNullException(nameof(fibuClientService));

            Wirtschaftsjahr = wirtschaftsjahr;
            if (mandant == null)
            {
                fibuClientService.LoadMandantAndWirtschaftsjahre(wirtschaftsjahr.MandantId, out mandant, out var wjList);
                if (mandant == null)
                    throw new InvalidDataException("Fehler in den Stammdaten: Wirtschaftsjahr für Mandanten ungültig");
                // All returns true on an empty list, so a Mandant with no business years also
                // fails this check.
                if (wjList.All(w => w.Id != wirtschaftsjahr.Id))
                    throw new InvalidDataException($"Fehler in den Stammdaten: Wirtschaftsjahr für Mandanten {mandant.Nummer} ungültig");
                Mandant = mandant;
            }
            else
            {
                Mandant = mandant;
                if (wirtschaftsjahr == null)
                {
                    fibuClientService.LoadMandantAndWirtschaftsjahre(mandant.Id, out mandant, out var wjList);
                    // Prefers the year whose Fibu status is Aktuell. Otherwise it takes the year
                    // whose begin and end dates include today, both ends inclusive. If neither
                    // exists, the null result leads to the exception below.
                    Wirtschaftsjahr = wjList.FirstOrDefault(w => w.StatusFiBu == WirtschaftsjahrStatus.Aktuell)
                        ?? wjList.FirstOrDefault(w => w.Beginndatum <= DateTime.Today && w.Endedatum >= DateTime.Today);
                    if (Wirtschaftsjahr == null
                        || !fibuClientService.IsFibuMaskeAktiv(Wirtschaftsjahr.Id)
                        )
                        throw new InvalidOperationException("Kein gültiges Wirtschaftsjahr gefunden");
                }
            }
            // Must run after Mandant is set, because MandantId reads Mandant.Id.
            _kommentareCache = new GliederungKontoKommentarCollection(MandantId);
            // Passes null as the year, so DefineZeitraum keeps the Wirtschaftsjahr chosen above
            // and only clamps the date.
            DefineZeitraum(null, stichtag);
        }

        /// <summary>
        /// Takes Mandant, Wirtschaftsjahr and the end of the period from an open booking mask, and
        /// keeps that mask as MaskeManagement. Each of these must be non-null, which is checked
        /// before any state is set.
        /// </summary>
        public KontoauszugsmanagerDataModel(FibuClientService fibuClientService, IBuchungBaseManagement maskeManagement)
        {
            if (maskeManagement == null) throw new ArgumentNullException(nameof(maskeManagement));
            if (maskeManagement.Mandant == null) throw new ArgumentException("Kein Mandant definiert.", nameof(maskeManagement));
            if (maskeManagement.Wirtschaftsjahr == null) throw new ArgumentException("Kein Wirtschaftsjahr definiert.", nameof(maskeManagement));

            _fibuClientService = fibuClientService ?? throw new ArgumentNullException(nameof(fibuClientService));
            // Reads the id from maskeManagement directly, because the Mandant property is not yet
            // assigned at this point.
            _kommentareCache = new GliederungKontoKommentarCollection(maskeManagement.Mandant.Id);
            MaskeManagement = maskeManagement;
            Mandant = maskeManagement.Mandant;
            Wirtschaftsjahr = maskeManagement.Wirtschaftsjahr;
            DefineZeitraum(null, maskeManagement.ZeitraumBis);
        }

        #endregion

        /// <summary>
        /// Drops the service reference and the mask. It disposes the data factory only if
        /// RegisterDataFactory created or fetched one. Any service-backed member called afterwards
        /// dereferences a null service.
        /// </summary>
        public void Dispose()
        {
            _fibuClientService = null;
            _dataFactory?.Dispose();
            _dataFactory = null;
            MaskeManagement = null;
        }

        /// <summary>
        /// Does nothing in this model, so statistics are not recorded.
        /// </summary>
        public void CollectStatistics(int feature, int count)
        {
        }

        /// <summary>
        /// This model never provides a document-transfer manager.
        /// </summary>
        public TransferExternalKAMBaseManagement DokumenteManagement => null;
        public IBuchungBaseManagement MaskeManagement { get; private set; }

        public Kostenstelle LoadKostenstelle(long kostenstellenId)
        {
            return Vallalia.Data.TransportCompressor.UnBox<Kostenstelle>(_fibuClientService.Kam.LoadKostenstelle(Wirtschaftsjahr.Id, kostenstellenId));
        }

        /// <summary>
        /// Loads the clearing accounts with one service call for the current year and Stichtag. A
        /// licence fault from the service is turned into an InvalidOperationException whose message
        /// carries the fault detail as an integer code.
        /// </summary>
        public List<KamClearingKonto> LoadKamData(long kontoId, Action<string> setMessage, Action<bool> setIndeterminate, Action<double> setMaximum, Action<double> setValue, bool keineBuchungen, bool buchungsStattValutaDatum)
        {
            try
            {
                return Vallalia.Data.TransportCompressor.UnBox<List<KamClearingKonto>>(_fibuClientService.Kam.LoadKamData(Wirtschaftsjahr.Id, Stichtag, kontoId, buchungsStattValutaDatum));
            }
            catch (FaultException<LicenseCheckResult> knownException)
            {
                Trace.TraceError("Lizenzfehler in Online-Version " + knownException.Formatted());
                if (knownException.Detail == LicenseCheckResult.MaxCountReached) // guess: the licence count limit (here: bank accounts)
                    throw new InvalidOperationException(string.Format("Dieser Mandant hat mehr Bankkonten zugeordnet, als über die Online-Lizenz gedeckt sind. (FC{0}X)", (int)knownException.Detail));
                // Any licence result other than MaxCountReached gets the general "no licence"
                // message.
                throw new InvalidOperationException(string.Format("Für den Kontoauszugmanager liegen keine Lizenzen vor. (FC{0}X)", (int)knownException.Detail));
            }
        }

        /// <summary>
        /// Loaded from the service on first access and then reused. SaveMandantSettings replaces
        /// the cached value with the object the service returns.
        /// </summary>
        public KAMMandantSettings MandantSettings => _mandantSettings ?? (_mandantSettings = TransportCompressor.UnBox<KAMMandantSettings>(_fibuClientService.Kam.LoadMandantSettings(Wirtschaftsjahr.Id)));

        public void SaveMandantSettings(KAMMandantSettings mandantSettings)
        {
            // Caches the service's reply, not the object that was passed in, so later reads see
            // what the server stored.
            _mandantSettings = TransportCompressor.UnBox<KAMMandantSettings>(_fibuClientService.Kam.SaveMandantSettings(TransportCompressor.Box(mandantSettings)));
        }

        public void SaveUmsatz(KAMBuchung umsatzKamBuchung)
        {
            // Merges the server's returned copy into the caller's object, so the caller's instance
            // reflects the state after saving.
            var umsatzKamBuchung1 = _fibuClientService.Kam.SaveUmsatz(Wirtschaftsjahr.Id, TransportCompressor.Box(umsatzKamBuchung));
            KamSvcUtl.Merge<KAMBuchung>(umsatzKamBuchung, TransportCompressor.UnBox<KAMBuchung>(umsatzKamBuchung1));
        }

        /// <summary>
        /// Before counting, may push local statement files to the server. This happens only when
        /// the user holds the privilege, a local upload folder is configured for the Mandant
        /// number, and that folder exists. The count is then requested for the given year but with
        /// this model's Stichtag.
        /// </summary>
        public long OffeneKamBuchungen(Wirtschaftsjahr wirtschaftsjahr, bool autoAssignBelege, out List<KeyValuePair<TransferDokument, string>> invalidKamDts)
        {
            if(CanImportLocalSta && Factory.GetLokalStaUploadSettings(Mandant.Nummer, out var tmp) && Directory.Exists(tmp))
            {
                try
                {
                    Trace.TraceInformation("KontoauszugsmanagerDataModel.OffeneKamBuchungen: Lese STA-Dateien aus lokalem Ordner: " + tmp);
                    // A failure in one file is logged and the loop goes on with the next file. A
                    // failure in listing the folder is caught by the outer handler, and the count
                    // is still requested.
                    foreach (var f in Directory.GetFiles(tmp))
                    {
                        try
                        {
                            //Sind die Dateien für ein anderes Programm gelten sie nicht als Kontoauszug
                            if (File.ReadAllLines(f, KamClearingFile.CharEncoding).Any(l => l.StartsWith(":20:", StringComparison.InvariantCulture)))
                                if (UploadStaFile(f))
                                    f.Backup("ZumServerKopiert", 1000);
                        }
                        catch (Exception e)
                        {
                            Trace.TraceError("Kann Kontoauszug " + f + " nicht verarbeiten:"+Environment.NewLine+ e.Formatted());
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.TraceError("Kann Kontoauszüge aus " + tmp + " nicht verarbeiten:" + Environment.NewLine + e.Formatted());
                }
            }
            // The list of invalid documents is optional in the reply. When the service sends none,
            // the out value is null rather than an empty list.
            var res = _fibuClientService.Kam.OffeneKamBuchungen(wirtschaftsjahr.Id, Stichtag, out var invalidKamDts1);
            invalidKamDts = invalidKamDts1 != null ?
                TransportCompressor.UnBox<List<KeyValuePair<TransferDokument, string>>>(invalidKamDts1) : null;
            return res;
        }

        public Wirtschaftsjahr Wirtschaftsjahr { get; private set; }
        public DateTime Stichtag { get; private set; }
        /// <summary>
        /// Sets Stichtag and returns true only when it changed. Worked case: for a year from 1.1.
        /// to 31.12. and a stichtag of 15.6., the date lies inside the year and is not the end
        /// date, so UseBuchungszeitraum is read. If it is false, Stichtag becomes 31.12.; if true,
        /// it becomes 15.6. A date outside the year is clamped to 31.12. without reading the
        /// setting.
        /// </summary>
        public bool DefineZeitraum(Wirtschaftsjahr wirtschaftsjahr, DateTime? stichtag)
        {
            if (wirtschaftsjahr != null)
                Wirtschaftsjahr = wirtschaftsjahr;
            if (stichtag != null)
                _stichtagIntern = stichtag.Value;
            // Wirtschaftsjahr must already be set here. A null stichtag keeps the previously
            // stored internal date, which is then checked against the possibly new year.
            if (!Wirtschaftsjahr.IsDatumInWj(_stichtagIntern))
                _stichtagIntern = Wirtschaftsjahr.Endedatum;

            var inclBuchungszeitraum = false;
            if (_stichtagIntern != Wirtschaftsjahr.Endedatum)
            {
                // This setting is read per Mandant with no user name, and it defaults to false
                // when it is missing.
                inclBuchungszeitraum = _fibuClientService.Kam.LoadConfig(MandantId, null, "KAM", "Settings", "UseBuchungszeitraum", defaultConfigValue: false);
            }
            var stichtag2 = inclBuchungszeitraum ? _stichtagIntern : Wirtschaftsjahr.Endedatum;

            // Stichtag starts at default(DateTime), so the first call from a constructor normally
            // returns true.
            var res = Stichtag != stichtag2;
            Stichtag = stichtag2;
            return res;
        }

        public long MandantId => Mandant.Id;
        public Mandant Mandant { get; }

        public bool IsAdmin => false;
        /// <summary>
        /// These flags come from Privileges, which loads the Mandant privileges once and then
        /// reuses them.
        /// </summary>
        public bool IsMandantAdmin => Privileges.KontoauszugmanagerAdminMandantSettings;

        public bool HasBankbewegungenLoeschenPrivilege => Privileges.KontoauszugmanagerBankbewegungenLoeschen;
        public bool HasBankbewegungenBuchenPrivilege => Privileges.KontoauszugmanagerBankbewegungenBuchen;
        /// <summary>
        /// In this model IsAdmin is always false and IsOnline is always true.
        /// </summary>
        public bool IsOnline => true;

        public List<KAMSuche> LoadKamSuchen()
        {
            return TransportCompressor.UnBox<List<KAMSuche>>(_fibuClientService.Kam.LoadKamSuchen(Wirtschaftsjahr.Id));
        }

        public void SaveKamSuche(KAMSuche kamSuche)
        {
            // The saved search is merged back from the service reply, in the same way as in
            // SaveUmsatz.
            var response = _fibuClientService.Kam.SaveKamSuche(Wirtschaftsjahr.Id, TransportCompressor.Box(kamSuche));
            KamSvcUtl.Merge<KAMSuche>(kamSuche, TransportCompressor.UnBox<KAMSuche>(response));
        }

        public void DeleteKamSuche(KAMSuche verweisKamSuche)
        {
            _fibuClientService.Kam.DeleteKamSuche(Wirtschaftsjahr.Id, TransportCompressor.Box(verweisKamSuche));
        }

        /// <summary>
        /// Opens the account sheet only when the user holds StartKontoblatt; otherwise it silently
        /// does nothing. CallKontoblatt opens the same view without this check.
        /// </summary>
        public void ShowKontoblatt(long kontoId, long buchungsId)
        {
            if (Privileges.StartKontoblatt)
                KontoblattWindowManager.Show(_fibuClientService, Mandant, BuchungBilanzTypen.Finanzbuchhaltung,
                    Wirtschaftsjahr.Id, kontoId, buchungsId);
        }

        public void ShowKontoauszuege(long kontoId, long buchungsId)
        {
            // Opens another bank-statement manager window in manual mode for the same Mandant,
            // year and Stichtag. It passes no owner window handle.
            KontoauszugsmanagerWindowManager.Show(_fibuClientService, IntPtr.Zero, Mandant, Wirtschaftsjahr, Stichtag, kontoId,
                buchungsId, KamBetriebsModi.Manual);
        }

        /// <summary>
        /// Sends a default model serialised as JSON and deserialises the reply. With
        /// IgnoreAndPopulate, members missing from the JSON take the values of their DefaultValue
        /// attributes. IsChanged is then cleared so that a freshly loaded model does not count as
        /// edited.
        /// </summary>
        public MatchScoreModel LoadMatchScore(bool everyOne)
        {
            var s = _fibuClientService.Kam.LoadMatchScore(MandantId, everyOne, JsonConvert.SerializeObject(new MatchScoreModel(true)));
            var matchScore = JsonConvert.DeserializeObject<MatchScoreModel>(s, new JsonSerializerSettings {DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate});
            matchScore.IsChanged = false;
            return matchScore;
        }

        public void SaveMatchScore(MatchScoreModel matchScoreModel, bool everyOne)
        {
            _fibuClientService.Kam.SaveMatchScore(MandantId, everyOne, JsonConvert.SerializeObject(matchScoreModel));
            // After a successful save the model is neither changed nor new. If the service call
            // throws, both flags stay as they were.
            matchScoreModel.IsChanged = false;
            matchScoreModel.IsNew = false;
        }

        public void ClearMandantScoreSettings()
        {
            _fibuClientService.Kam.ClearMandantScoreSettings(MandantId);
        }

        public void DeleteKamBuchung(KAMBuchung buchung)
        {
            _fibuClientService.Kam.DeleteKamBuchung(Wirtschaftsjahr.Id, TransportCompressor.Box(buchung));
        }

        /// <summary>
        /// Loaded on first use and kept for the lifetime of the model, so privilege changes made
        /// later are not seen.
        /// </summary>
        private FibuPrivilege Privileges => _privileges ?? (_privileges = _fibuClientService.LoadMandantPrivileges(MandantId));

        public string LoadBausteine(bool everyOne, string verwendung)
        {
            // everyOne selects the shared text blocks, addressed with owner id 0; otherwise the
            // owner id is this MandantId. SaveBausteine, LoadDbtKrdKndNrPattern and
            // SaveDbtKrdKndNrPattern use the same rule.
            return _fibuClientService.Kam.LoadBausteine(MandantId, everyOne ? 0 : MandantId, verwendung);
        }

        public void SaveBausteine(string bausteine, bool everyOne, string verwendung)
        {
            _fibuClientService.Kam.SaveBausteine(MandantId, bausteine, everyOne ? 0 : MandantId, verwendung);
        }

        public void ClearMandantBausteine(string verwendung)
        {
            _fibuClientService.Kam.ClearMandantBausteine(MandantId, verwendung);
        }

        public Tuple<List<string>, bool> ValidateBuchung(BuchungBilanz buchung)
        {
            // Validates the booking on the server for the current Stichtag. The reply is a tuple
            // of messages and a flag.
            return TransportCompressor.UnBox<Tuple<List<string>, bool>>(_fibuClientService.Kam.ValidateKamBuchung(TransportCompressor.Box(buchung), Stichtag));
        }

        public KamBuchungFinished FinishKamBuchung(long kamBuchungId, long buchungBilanzId)
        {
            return _fibuClientService.Kam.FinishKamBuchung(Wirtschaftsjahr.Id, kamBuchungId, buchungBilanzId);
        }

        public Dictionary<long, List<ExternBuchung>> BookMany(Dictionary<long, BuchungBilanzModel> buchungen, Action<string, bool, double?, double?> setStatus, out Dictionary<long, List<string>> fehler)
        {
            // Books every entry in one service call. The results and the per-entry error lists are
            // keyed by the same long ids as the input dictionary.
            var externBuchungen = _fibuClientService.Kam.BookKamBuchungen(MandantId, TransportCompressor.Box(buchungen), out var fehler1);
            fehler = TransportCompressor.UnBox<Dictionary<long, List<string>>>(fehler1);
            return TransportCompressor.UnBox<Dictionary<long, List<ExternBuchung>>>(externBuchungen);
        }

        /// <summary>
        /// Before the year's end date, balances are computed from the year's begin date up to
        /// Stichtag. On the end date, the year's cumulative values are used. Only the Saldo of each
        /// account is returned, keyed by account id.
        /// </summary>
        public Dictionary<long, decimal> LoadKontenwerte(IEnumerable<long> kontenIds)
        {
            return (Stichtag != Wirtschaftsjahr.Endedatum
                ? _fibuClientService.LoadKontenwerteStichtag(kontenIds, MandantId, Wirtschaftsjahr.Beginndatum,
                    Stichtag, BuchungBilanzTypen.Finanzbuchhaltung)
                : _fibuClientService.LoadKontenwerteKumuliert(kontenIds, MandantId, Wirtschaftsjahr.Id, KontenwertArt.Fibu /* guess: the client's bookkeeping values */)).ToDictionary(i => i.Key, j => j.Value.Saldo);
        }

        /// <summary>
        /// Asks the service which bookings need the reverse-charge (13b) dialog; the answer is
        /// keyed by TemporaryGuid. A booking without split parts is checked on its own, otherwise
        /// every part in TeilbuchungenAll is checked. Entries not flagged get UStVA13B reset to 0.
        /// If any entry is flagged, the dialog is shown, and cancelling it restores the saved
        /// values.
        /// </summary>
        public void CheckShowDialogUStVA13b(IWin32Window owner, BuchungBilanzModel buchung)
        {
            var info = new List<(BuchungBilanzBase bb, bool changed, UStVABuchungsZusatz zus)>();

            var ustva =
                _fibuClientService.UStVASecond_CheckUStVADialoge(new (BuchungBilanz, bool)[]
                    {(buchung, false)});

            if (buchung.Teilbuchungen.Count == 0)
            {
                // The bit test passes when the 13b flag is set, whatever other flags accompany it.
                if (ustva.TryGetValue(buchung.TemporaryGuid, out var zus) && (zus & UStVABuchungsZusatz.UStVA13b) == UStVABuchungsZusatz.UStVA13b)
                    info.Add((buchung, false, UStVABuchungsZusatz.UStVA13b));
                else
                    buchung.UStVA13B = 0;
            }
            else
            {
                foreach (var tb in buchung.TeilbuchungenAll)
                {
                    if (ustva.TryGetValue(tb.TemporaryGuid, out var zus) && (zus & UStVABuchungsZusatz.UStVA13b) == UStVABuchungsZusatz.UStVA13b)
                        info.Add((tb, false, UStVABuchungsZusatz.UStVA13b));
                    else
                        tb.UStVA13B = 0;
                }
            }

            if (info.Count == 0) return;

            // Saves UStVA13B and Changed before the dialog opens, because the dialog can change
            // both and a cancel must undo exactly these two fields.
            var cache = info.ToDictionary(i => i.bb, i => (i.bb.UStVA13B, i.bb.Changed));
            using (var gen = new KamUStVAGenerator(this))
            {
                // The dialog starts with the value of the first flagged entry that already has a
                // non-zero value, or with 0 if there is none.
                var firstBuchung = info.Select(b => b.bb).FirstOrDefault(b => b.UStVA13B != 0);
                int val = firstBuchung?.UStVA13B ?? 0;
                var cont = false;
                if (!Vallalia.Rechnungswesen.UStVA.UStVASecond_Handler.ShowDialog(owner, gen, info, Wirtschaftsjahr.KontenplanId, ref val, ref cont, out _))
                {
                    //Änderung verwerfen (UstVA13b und Changed)
                    foreach (var bb in info.Select(i => i.bb))
                    {
                        bb.UStVA13B = cache[bb].UStVA13B;
                        bb.Changed = cache[bb].Changed;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Makes sure a client application model is registered first. It then returns the cached
        /// factory, or else the globally registered online factory, or else creates a new one and
        /// registers it globally. Later calls therefore reuse the same instance.
        /// </summary>
        public IDataFactory RegisterDataFactory()
        {
            if (ApplicationModelBase<DefaultApplicationModel>.CurrentInstance == null)
                DefaultApplicationModel.Register(ApplicationScenario.Client);
            if (_dataFactory != null) return _dataFactory;
            _dataFactory = Vallalia.Data.DataFactoryRegistrar.GetDataFactory(DataAccessType.Online);
            if (_dataFactory != null) return _dataFactory;
            _dataFactory = new OnlineDataFactory(ApplicationModelBase<DefaultApplicationModel>.CurrentInstance, _fibuClientService.Environment);
            DataFactoryRegistrar.Register(_dataFactory);
            return _dataFactory;
        }

        /// <summary>
        /// Id 0 means "no account" and returns null without a service call. A cache miss goes
        /// through Konten, and the result is null if the service returns no account for that id.
        /// </summary>
        public INamedKonto Konto(long kontoId)
        {
            if (kontoId == 0)
                return null;
            return !_kontenCache.TryGetValue(kontoId, out var konto) ? Konten(new[] {kontoId}).FirstOrDefault() : konto;
        }

        /// <summary>
        /// Returns the cached accounts first and the newly loaded ones after them, so the result is
        /// not in input order. Example: for ids {5, 7} with 5 cached, only 7 is requested and the
        /// result is [5, 7]. When every id is cached, no call is made. Ids unknown to the server
        /// are simply absent from the result.
        /// </summary>
        public List<INamedKonto> Konten(IEnumerable<long> kontoIds)
        {
            var tmp1 = _kontenCache.Where(kv => kontoIds.Contains(kv.Key)).Select(kv => kv.Value).ToList();
            var tmp2 = kontoIds.Where(i => !_kontenCache.ContainsKey(i)).ToList();
            if (!tmp2.Any()) return tmp1;

            var tmp3 = TransportCompressor.UnBox<List<NamedKonto>>(_fibuClientService.Kam.LoadNamedKonten(Wirtschaftsjahr.Id, TransportCompressor.Box(tmp2)));
            foreach (var item in tmp3)
                _kontenCache[item.Id] = item;
            tmp1.AddRange(tmp3);
            return tmp1;
        }

        /// <summary>
        /// Reads a tagged record stream. Each tag is followed by its payload, read with the
        /// matching reader in a fixed order, and an unknown tag throws. An Errors record replaces
        /// the result list, and Finish or the end of the stream returns it. The progress callbacks
        /// may be null, but addUmsatz must not be.
        /// </summary>
        public List<string> LoadAuszuege(long kamSachKontoId, long kamClearingKontoId, Action<double> setMax, Action<double> setCurrent, Action<double, KamClearingAuszug, KamClearingUmsatz> addUmsatz, bool buchungsStattValutaDatum)
        {
            var res = new List<string>();
            using (var s = _fibuClientService.Kam.LoadAuszuege(Wirtschaftsjahr.Id, Stichtag, kamSachKontoId, kamClearingKontoId, buchungsStattValutaDatum))
                while (KamSvcUtl.ReadType(s, out var nextType))
                    switch (nextType)
                    {
                        case StreamSurprises.Start:
                            break;
                        case StreamSurprises.TotalCount:
                            var max = KamSvcUtl.ReadLong(s);
                            setMax?.Invoke(max);
                            break;
                        case StreamSurprises.Counter:
                            var current = KamSvcUtl.ReadLong(s);
                            setCurrent?.Invoke(current);
                            break;
                        case StreamSurprises.KamClearingAuszugUmsatz:
                            // C# evaluates arguments from left to right, so the position, the
                            // statement and the transaction are read in the order the stream sends
                            // them.
                            addUmsatz((double) KamSvcUtl.ReadLong(s), KamSvcUtl.ReadBox<KamClearingAuszug>(s), KamSvcUtl.ReadBox<KamClearingUmsatz>(s));
                            break;
                        case StreamSurprises.Errors:
                            res = KamSvcUtl.ReadBox<List<string>>(s);
                            break;
                        case StreamSurprises.Finish:
                            return res;
                        default: throw new ArgumentOutOfRangeException();
                    }
            return res;
        }

        /// <summary>
        /// Uses the same stream protocol as LoadAuszuege and adds records for accounts, open items,
        /// payment plans, saved searches, assignments and validation results. readOnly is passed to
        /// the server. Apart from setMax and setCurrent, every callback must be non-null, because
        /// each is invoked directly.
        /// </summary>
        public List<string> LoadAuszuegeAndOrdneZu(long kamSachKontoId, long kamClearingKontoId, Action<double> setMax, Action<double> setCurrent, Action<double, KamClearingUmsatz, bool> addUmsatz, Action<INamedKonto> addKonto, Action<OposBeleg> addOposBeleg, Action<OposZahlungsplan> addOposZahlungsplan, Action<KAMSuche> addKamSuche, Action<long, KamZuordnung> addZuordnung, Action<long, int, BuchungBilanzModel, SaveInfoType, List<string>> setValidation, bool readOnly, bool buchungsStattValutaDatum)
        {
            var res = new List<string>();
            using (var s = _fibuClientService.Kam.LoadAuszuegeAndOrdneZu(Wirtschaftsjahr.Id, Stichtag, kamSachKontoId, kamClearingKontoId, readOnly, buchungsStattValutaDatum))
                while (KamSvcUtl.ReadType(s, out var nextType))
                    switch (nextType)
                    {
                        case StreamSurprises.Start:
                            break;
                        case StreamSurprises.TotalCount:
                            var max = KamSvcUtl.ReadLong(s);
                            setMax?.Invoke(max);
                            break;
                        case StreamSurprises.Counter:
                            var current = KamSvcUtl.ReadLong(s);
                            setCurrent?.Invoke(current);
                            break;
                        case StreamSurprises.KamClearingUmsatz:
                            addUmsatz((double) KamSvcUtl.ReadLong(s), KamSvcUtl.ReadBox<KamClearingUmsatz>(s),
                                KamSvcUtl.ReadBool(s));
                            break;
                        case StreamSurprises.OposBeleg:
                            addOposBeleg(KamSvcUtl.ReadBox<OposBeleg>(s));
                            break;
                        case StreamSurprises.OposZahlungsplan:
                            addOposZahlungsplan(KamSvcUtl.ReadBox<OposZahlungsplan>(s));
                            break;
                        case StreamSurprises.NamedKonto:
                            var bo = KamSvcUtl.ReadBox<NamedKonto>(s);
                            // Streamed accounts also go into the account cache, so later Konto
                            // calls for these ids need no service request.
                            _kontenCache[bo.Id] = bo;
                            addKonto(bo);
                            break;
                        case StreamSurprises.KamSuche:
                            addKamSuche(KamSvcUtl.ReadBox<KAMSuche>(s));
                            break;
                        // The three assignment record types, for account, reference and open item,
                        // all reach the same callback together with their long key.
                        case StreamSurprises.TupleLongKamZuordnungKonto:
                            addZuordnung(KamSvcUtl.ReadLong(s), KamSvcUtl.ReadBox<KamZuordnungKonto>(s));
                            break;
                        case StreamSurprises.TupleLongKamZuordnungVerweis:
                            addZuordnung(KamSvcUtl.ReadLong(s), KamSvcUtl.ReadBox<KamZuordnungVerweis>(s));
                            break;
                        case StreamSurprises.TupleLongKamZuordnungOpos:
                            addZuordnung(KamSvcUtl.ReadLong(s), KamSvcUtl.ReadBox<KamZuordnungOpos>(s));
                            break;
                        case StreamSurprises.TupleLongIntBuchungBilanzModelSaveInfoTypeListErrors:
                            // The payload order is long, int, booking model, int converted to
                            // SaveInfoType, and then the error list.
                            setValidation(KamSvcUtl.ReadLong(s), KamSvcUtl.ReadInt(s),
                                KamSvcUtl.ReadBox<BuchungBilanzModel>(s), (SaveInfoType) KamSvcUtl.ReadInt(s),
                                KamSvcUtl.ReadBox<List<string>>(s));
                            break;
                        case StreamSurprises.Errors:
                            res = KamSvcUtl.ReadBox<List<string>>(s);
                            break;
                        case StreamSurprises.Finish:
                            return res;

                        default: throw new ArgumentOutOfRangeException();
                    }
            return res;
        }

        /// <summary>
        /// Loads a single statement with all statuses. Unlike the other loaders, here addUmsatz may
        /// also be null, because the fields are read into locals first and so the stream stays in
        /// step.
        /// </summary>
        public List<string> LoadAuszug(long kamAuszugId, Action<double> setMax, Action<double> setCurrent, Action<double, KamClearingUmsatz, bool> addUmsatz)
        {
            var res = new List<string>();
            using (var s = _fibuClientService.Kam.LoadAuszug(Wirtschaftsjahr.Id, kamAuszugId, loadAllStati: true))
                while (KamSvcUtl.ReadType(s, out var nextType))
                    switch (nextType)
                    {
                        case StreamSurprises.Start:
                            break;
                        case StreamSurprises.TotalCount:
                            var max = KamSvcUtl.ReadLong(s);
                            setMax?.Invoke(max);
                            break;
                        case StreamSurprises.Counter:
                            var current = KamSvcUtl.ReadLong(s);
                            setCurrent?.Invoke(current);
                            break;
                        case StreamSurprises.KamClearingUmsatz:
                            var position = (double) KamSvcUtl.ReadLong(s);
                            var umsatz = KamSvcUtl.ReadBox<KamClearingUmsatz>(s);
                            var flag = KamSvcUtl.ReadBool(s);
                            addUmsatz?.Invoke(position, umsatz, flag);
                            break;
                        case StreamSurprises.Errors:
                            res = KamSvcUtl.ReadBox<List<string>>(s);
                            break;
                        case StreamSurprises.Finish:
                            return res;
                        default: throw new ArgumentOutOfRangeException();
                    }
            return res;
        }

        public bool CanImportLocalSta => Privileges.KontoauszugmanagerOnlineLoadlocalfiles;

        /// <summary>
        /// Sends only the file name, without the folder, together with the file's full content.
        /// OffeneKamBuchungen moves the local file to a backup only when this returns true.
        /// </summary>
        public bool UploadStaFile(string file)
        {
            return _fibuClientService.Kam.UploadStaFile(MandantId, Path.GetFileName(file), TransportCompressor.Box(File.ReadAllBytes(file)));
        }

        public long SachKontoIdFromKamAuszugId(long kontoAuszugId)
        {
            return _fibuClientService.Kam.SachKontoIdFromKamAuszugId(MandantId, kontoAuszugId);
        }

        public KAMKontoauszug LoadKamAuszug(long kamAuszugId)
        {
            return TransportCompressor.UnBox<KAMKontoauszug>(_fibuClientService.Kam.LoadKamAuszug(MandantId, kamAuszugId));
        }

        public GlobalKamOptions LoadGlobalOptions()
        {
            // Loaded once and then reused. SaveGlobalOptions updates the cached value before
            // sending, so the cache holds the new options even if the send throws.
            return _globalOptions ?? (_globalOptions = TransportCompressor.UnBox<GlobalKamOptions>(_fibuClientService.Kam.LoadGlobalOptions()));
        }

        public void SaveGlobalOptions(GlobalKamOptions options)
        {
            _globalOptions = options;
            _fibuClientService.Kam.SaveGlobalOptions(TransportCompressor.Box(_globalOptions));
        }

        public void MoveDtsKontoauszuege(TransferDokument[] auszuege, bool remove)
        {
            _fibuClientService.Kam.MoveDtsKontoauszuege(MandantId, TransportCompressor.Box(auszuege), remove);
        }

        public bool OposAusgleichStarterShowDialog(Window owner, BuchungBilanz buchung)
        {
            // Any dialog result other than true, whether false or null, counts as not confirmed.
            return OposAusgleichStarter.ShowAsDialog(owner, buchung, null, default(Rect?)) == true;
        }

        /// <summary>
        /// After a confirmed edit, the cached account is dropped only when it belongs to this
        /// model's Mandant, so the next Konto call reloads it.
        /// </summary>
        public bool ShowStammdatenKonto(Window owner, long mandantId, long kontoId)
        {
            var res = KontoDialogStarter.ShowKontoEditDialog(owner, kontoId, mandantId) == true;
            if (res)
            {
                if (mandantId == MandantId)
                    _kontenCache.Remove(kontoId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing when name, customer number and IBAN are all empty. The account must be a
        /// Personenkonto. An IBAN that fails the IBAN check is silently skipped, but the other
        /// values are still applied. The account is saved in every remaining case, and its cache
        /// entry is removed.
        /// </summary>
        public void UpdateStammdatenPersonenkonto(long personenkontoId, string name, string kdNummer, string iban)
        {
            if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(kdNummer) && string.IsNullOrEmpty(iban)) return;

            var personenkonto = Konto(personenkontoId)?.Konto as Personenkonto;
            if (personenkonto == null) throw new ArgumentException($"Personenkonto mit Id {personenkontoId} nicht gefunden.", nameof(personenkontoId));

            if (!string.IsNullOrEmpty(kdNummer))
                personenkonto.Kundennummer = kdNummer;

            var ibanChanged = !string.IsNullOrEmpty(iban) && IbanChecker.ISIBAN(iban);
            if (!string.IsNullOrEmpty(name) || ibanChanged)
            {
                var daten = personenkonto.CurrentDaten;
                if (daten == null) throw new ArgumentException($"Personenkonto mit Id {personenkontoId} hat keine Zeitraumsdaten.", nameof(personenkontoId));

                if (!string.IsNullOrEmpty(name))
                    daten.BezeichnungFibu = name;

                if (ibanChanged)
                {
                    // Spaces are removed only after the IBAN check, so the check sees the value as
                    // entered.
                    iban = iban.Replace(" ", "");
                    var bankId = 0L;
                    string kontonummer = null;
                    // For a German IBAN, characters 4 to 11 are the bank code and characters 12 to
                    // 21 are the account number. Example: DE00 1234 5678 0000 1234 56 becomes bank
                    // code 12345678 and account number "123456" once leading zeros are trimmed.
                    // These are used only when the search finds exactly one bank.
                    if (iban.StartsWith("DE", true, CultureInfo.InvariantCulture) && long.TryParse(iban.Substring(4, 8), out var blz) && blz > 0)
                    {
                        var r = _fibuClientService.SearchBanken(null, 0, new BankSearchParameters { Bankleitzahl = blz });
                        if (r.Count == 1)
                        {
                            bankId = r[0].Id;
                            kontonummer = iban.Substring(12, 10).TrimStart('0');
                        }
                    }
                    // An existing slot matches when its IBAN is equal. It also matches when it has
                    // no IBAN but the same bank id and account number, so older entries without an
                    // IBAN get upgraded instead of duplicated.
                    var bv = new[]{
                        daten.Bankverbindung1, daten.Bankverbindung2, daten.Bankverbindung3,
                        daten.Bankverbindung4, daten.Bankverbindung5}.FirstOrDefault(
                        b => b != null && (StringHelper.EqualsIban(iban, b.IBAN) || (bankId > 0 && bankId == b.BankId && kontonummer == b.Kontonummer && string.IsNullOrEmpty(b.IBAN))));
                    if (bv != null)
                    {
                        bv.IBAN = iban;
                        // Bank and account number are filled in only on a slot that had neither;
                        // existing values are never overwritten.
                        if (bankId > 0 && bv.BankId == 0 && string.IsNullOrEmpty(bv.Kontonummer))
                        {
                            bv.BankId = bankId;
                            bv.Kontonummer = kontonummer;
                        }
                    }
                    else
                    {
                        // The new connection goes into the first free slot of the five. When all
                        // five are taken, the method throws before saving, so none of the changes
                        // above reach the server.
                        Bankverbindung newBv = null;
                        if (daten.Bankverbindung1 == null)
                            daten.Bankverbindung1 = newBv = new Bankverbindung { IBAN = iban, BankId = bankId, Kontonummer = kontonummer};
                        else if (daten.Bankverbindung2 == null)
                            daten.Bankverbindung2 = newBv = new Bankverbindung { IBAN = iban, BankId = bankId, Kontonummer = kontonummer };
                        else if (daten.Bankverbindung3 == null)
                            daten.Bankverbindung3 = newBv = new Bankverbindung { IBAN = iban, BankId = bankId, Kontonummer = kontonummer };
                        else if (daten.Bankverbindung4 == null)
                            daten.Bankverbindung4 = newBv = new Bankverbindung { IBAN = iban, BankId = bankId, Kontonummer = kontonummer };
                        else if (daten.Bankverbindung5 == null)
                            daten.Bankverbindung5 = newBv = new Bankverbindung { IBAN = iban, BankId = bankId, Kontonummer = kontonummer };
                        if (newBv == null)
                            throw new InvalidOperationException("Eine neue Bankverbindung konnte nicht hinzugefügt werden da bereits 5 andere vorhanden sind.");
                    }
                }
            }

            _fibuClientService.SavePersonenkonto(personenkonto);
            _kontenCache.Remove(personenkontoId);
        }

        public IList<ISearchResult> SearchKostentraeger(string searchText, int maxResults)
        {
            return TransportCompressor.UnBox<IList<ISearchResult>>(_fibuClientService.Kam.SearchKostentraeger(Wirtschaftsjahr.Id, Stichtag, searchText, maxResults));
        }

        public ISearchResult SearchKostentraeger(long id)
        {
            return TransportCompressor.UnBox<ISearchResult>(_fibuClientService.Kam.SearchKostentraeger(Wirtschaftsjahr.Id, Stichtag, id));
        }
        public ISearchResult SearchKostentraeger(string uniqueNameOrId)
        {
            return TransportCompressor.UnBox<ISearchResult>(_fibuClientService.Kam.SearchKostentraeger(Wirtschaftsjahr.Id, Stichtag, uniqueNameOrId));
        }

        public IList<ISearchResult> SearchKostenstelle(string searchText, int maxResults)
        {
            return TransportCompressor.UnBox<IList<ISearchResult>>(_fibuClientService.Kam.SearchKostenstelle(Wirtschaftsjahr.Id, Stichtag, searchText, maxResults));
        }

        public ISearchResult SearchKostenstelle(long id)
        {
            return TransportCompressor.UnBox<ISearchResult>(_fibuClientService.Kam.SearchKostenstelle(Wirtschaftsjahr.Id, Stichtag, id));
        }

        public ISearchResult SearchKostenstelle(string uniqueNameOrId)
        {
            return TransportCompressor.UnBox<ISearchResult>(_fibuClientService.Kam.SearchKostenstelle(Wirtschaftsjahr.Id, Stichtag, uniqueNameOrId));
        }

        public IList<ISearchResult> SearchSteuerschluessel(string searchText, int maxResults)
        {
            return TransportCompressor.UnBox<IList<ISearchResult>>(_fibuClientService.Kam.SearchSteuerschluessel(Wirtschaftsjahr.Id, Stichtag, searchText, maxResults));
        }

        public ISearchResult SearchSteuerschluessel(long id)
        {
            return TransportCompressor.UnBox<ISearchResult>(_fibuClientService.Kam.SearchSteuerschluessel(Wirtschaftsjahr.Id, Stichtag, id));
        }

        public ISearchResult SearchSteuerschluessel(string uniqueNameOrId)
        {
            return TransportCompressor.UnBox<ISearchResult>(_fibuClientService.Kam.SearchSteuerschluessel(Wirtschaftsjahr.Id, Stichtag, uniqueNameOrId));
        }

        public IList<ISearchResult> SearchKonto(string searchText, int maxResults)
        {
            // Searches accounts as of the year's end date, not Stichtag, and includes debtor and
            // creditor accounts.
            return _fibuClientService.Search(Wirtschaftsjahr.Id, searchText, maxResults, new KontoSearchParameters
            {
                Stichtag = Wirtschaftsjahr.Endedatum,
                IncludeDebitoren = true,
                IncludeKreditoren = true
            }).Values.OfType<ISearchResult>().ToList();
        }

        public string TranslateBuchungTextbaustein(long buchungTextbausteinId)
        {
            // Always returns an empty string in this model.
            return string.Empty;
        }

        public Dictionary<OposBeleg, IList<OposZahlungsplan>> LoadOposBelegeByZahlungsplanIds(IEnumerable<long> oposZahlungsPlanIds)
        {
            return
                TransportCompressor.UnBox<Dictionary<OposBeleg, IList<OposZahlungsplan>>>(
                    _fibuClientService.Kam.LoadOposBelegeByZahlungsplanIds(Wirtschaftsjahr.Id, TransportCompressor.Box(oposZahlungsPlanIds.ToArray())));
        }

        public bool LockKonto(long kontoId, out string lockMessage)
        {
            // The lock key is built from the MandantId and the account id, so one account can be
            // locked only once at a time per Mandant. The call returns whether the lock was taken,
            // with the service's message.
            var tmp = _fibuClientService.Client.CreateLock($"kam_{MandantId}_{kontoId}", "vallalia.kontoauszugmanager");
            lockMessage = tmp.Item2;
            return tmp.Item1;
        }

        public void UnlockKonto(long kontoId)
        {
            _fibuClientService.Client.RemoveLock($"kam_{MandantId}_{kontoId}");
        }

        /// <summary>
        /// Empty or null input returns an empty string without a service call. Every reply is
        /// cached by the short code, including a null reply, so each code is looked up at most
        /// once.
        /// </summary>
        public string SachbearbeiterFromKuerzel(string sbKuerzel)
        {
            if (String.IsNullOrEmpty(sbKuerzel))
                return string.Empty;
            if (_userNameFromCache.TryGetValue(sbKuerzel, out var res))
                return res;
            return _userNameFromCache[sbKuerzel] = _fibuClientService.UserNameFrom(MandantId, sbKuerzel);
        }

        public void CallKontoblatt(long kontoId, long buchungId)
        {
            KontoblattWindowManager.Show(_fibuClientService, Mandant, BuchungBilanzTypen.Finanzbuchhaltung,
                Wirtschaftsjahr.Id, kontoId, buchungId);
        }

        public IList<ISearchResult> Steuerschluessels(IList<long> rest)
        {
            return new List<ISearchResult>(_fibuClientService.LoadSteuerschluessel(rest).Values);
        }

        public IList<ISearchResult> Kostenstellen(IList<long> rest)
        {
            // Loads all cost centres and cost carriers of the Mandant, each mapped from id to a
            // pair of number and name. Cost centres are checked first, and ids found in neither
            // map are skipped. The result keeps the order of rest.
            _fibuClientService.LoadMandantKostenstellenTraegerNrBez(MandantId, out var ks, out var kt);
            var res = new List<ISearchResult>(rest.Count);
            foreach (var id in rest)
            {
                if (ks.TryGetValue(id, out var tmp))
                    res.Add(new SearchResult {Id = id, Number = tmp.Key.ToString(), Name = tmp.Value});
                else if (kt.TryGetValue(id, out tmp))
                    res.Add(new SearchResult { Id = id, Number = tmp.Key.ToString(), Name = tmp.Value });
            }
            return res;
        }

        /// <summary>
        /// Walks the four cache levels and creates any missing level, so it never returns null.
        /// </summary>
        private Dictionary<string, object> ConfigDict(bool perMandant, string userName, string programName, string sectionName)
        {
            if (!_configCache.TryGetValue(perMandant, out var d)) d = _configCache[perMandant] = new Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, object>>>>();
            if (!d.TryGetValue(userName ?? "", out var d2)) d2 = d[userName ?? ""] = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
            if (!d2.TryGetValue(programName ?? "", out var d3)) d3 = d2[programName ?? ""] = new Dictionary<string, Dictionary<string, object>>();
            if (!d3.TryGetValue(sectionName ?? "", out var d4)) d4 = d3[sectionName ?? ""] = new Dictionary<string, object>();
            return d4;
        }

        /// <summary>
        /// A cached value is cast to T and throws InvalidCastException if it was stored with
        /// another type. On a miss, only bool values are fetched from the service and cached. Any
        /// other type returns default(T) without a service call.
        /// </summary>
        public T LoadConfig<T>(bool perMandant, string userName, string programName, string sectionName, string keyName,
            T defaultValue)
        {
            var cache = ConfigDict(perMandant, userName, programName, sectionName);
            if (cache.TryGetValue(keyName ?? "", out var tmp))
                return (T) tmp;
            return typeof(T) == typeof(bool) ? (T) (cache[keyName ?? ""] = (object) _fibuClientService.Kam.LoadConfig(perMandant ? MandantId : 0, userName, programName, sectionName, keyName, Convert.ToBoolean(defaultValue))) : default(T);
        }

        /// <summary>
        /// The local cache is updated for every type, so LoadConfig returns the value in this
        /// session. Only bool values are persisted on the server.
        /// </summary>
        public void SaveConfig<T>(bool perMandant, string userName, string programName, string sectionName,
            string keyName, T value)
        {
            ConfigDict(perMandant, userName, programName, sectionName)[keyName ?? ""] = value;
            if (typeof(T) != typeof(bool)) return;
            _fibuClientService.Kam.SaveConfig(perMandant ? MandantId : 0, userName, programName, sectionName, keyName, Convert.ToBoolean(value));
        }

        /// <summary>
        /// When the imported file exists, its name, last write time and content are sent with the
        /// data. Otherwise the data goes alone, with null, DateTime.MinValue and null in place of
        /// the file values.
        /// </summary>
        public void SaveImportedData(IEnumerable<KamClearingKonto> data, string importedFile)
        {
            if (!string.IsNullOrEmpty(importedFile) && File.Exists(importedFile))
                _fibuClientService.Kam.SaveImportedData(
                    Wirtschaftsjahr.Id, TransportCompressor.Box(data), 
                    Path.GetFileName(importedFile), File.GetLastWriteTime(importedFile), TransportCompressor.Box(File.ReadAllBytes(importedFile)));
            else
                _fibuClientService.Kam.SaveImportedData(
                    Wirtschaftsjahr.Id, TransportCompressor.Box(data), 
                    null, DateTime.MinValue, null);
        }

        public void SaveBuchungBilanzDumps(IEnumerable<BuchungBilanzDump> dumps)
        {
            _fibuClientService.Kam.SaveBuchungBilanzDumps(MandantId, TransportCompressor.Box(dumps.ToArray()));
        }

        public void DeleteBuchungBilanzDumps(IEnumerable<long> kamBuchungIds)
        {
            _fibuClientService.Kam.DeleteBuchungBilanzDumps(MandantId, TransportCompressor.Box(kamBuchungIds.ToArray()));
        }

        public void SaveUserBuchungPreselect(long kamBuchungId, FilterMode filterMode, string filterText)
        {
            // The filter mode is sent as its integer value.
            _fibuClientService.Kam.SaveUserBuchungPreselect(MandantId, kamBuchungId, (int)filterMode, filterText);
        }

        public Tuple<FilterMode, string> LoadUserBuchungFilter()
        {
            var bla1 = _fibuClientService.Kam.LoadUserBuchungFilter(MandantId);
            return TransportCompressor.UnBox<Tuple<FilterMode, string>>(bla1);
        }

        public void CancelZuordnung()
        {
        }

        public string LoadDbtKrdKndNrPattern(bool everyOne)
        {
            return _fibuClientService.Kam.LoadDbtKrdKndNrPattern(MandantId, everyOne ? 0 : MandantId);
        }

        public void ClearDbtKrdKndNrPattern(bool everyOne)
        {
            _fibuClientService.Kam.ClearDbtKrdKndNrPattern(MandantId, everyOne);
        }

        public void SaveDbtKrdKndNrPattern(string dbtKrdKndNrPattern, bool everyOne)
        {
            _fibuClientService.Kam.SaveDbtKrdKndNrPattern(MandantId, dbtKrdKndNrPattern, everyOne ? 0 : MandantId);
        }

        public List<KamCsvImportSettings> LoadCsvImportSettings(bool everyOne)
        {
            return TransportCompressor.UnBox<List<KamCsvImportSettings>>(_fibuClientService.Kam.LoadCsvImportSettings(everyOne ? null : (long?)MandantId));
        }

        public KamCsvImportSettings[] SaveCsvImportSettings(params KamCsvImportSettings[] settings)
        {
            return TransportCompressor.UnBox<KamCsvImportSettings[]>(_fibuClientService.Kam.SaveCsvImportSettings(TransportCompressor.Box(settings)));
        }

        #region IKommentareManagement

        /// <summary>
        /// This model provides no comment year, date or year selection: it returns null,
        /// DateTime.MinValue and null.
        /// </summary>
        Wirtschaftsjahr IKommentareManagement.KommentareWirtschaftsjahr => null;

        DateTime IKommentareManagement.KommentareStichtag => DateTime.MinValue;

        IEnumerable<Wirtschaftsjahr> IKommentareManagement.KommentareWirtschaftsjahrAuswahl => null;

        /// <summary>
        /// Returns true only when every requested id is already in the comment cache, so an empty
        /// id array returns true.
        /// </summary>
        bool IKommentareManagement.IsLoadedKommentare(long wirtschaftsjahrId, BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung,
            params long[] zuordnungObjektIds)
        {
            if (zuordnungObjektIds == null) throw new ArgumentNullException(nameof(zuordnungObjektIds));

            foreach (var id in zuordnungObjektIds)
                if (!_kommentareCache.KommentareLoaded(zuordnung, id))
                    return false;
            return true;
        }

        /// <summary>
        /// If any requested id is missing from the cache, all requested ids are loaded in one call,
        /// and each id's entries are cleared and refilled from the reply. A null year is sent as id
        /// 0. The whole shared cache is returned, not only the requested entries.
        /// </summary>
        GliederungKontoKommentarCollection IKommentareManagement.GetKommentare(Wirtschaftsjahr wirtschaftsjahr, BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung,
            params long[] zuordnungObjektIds)
        {
            if (zuordnungObjektIds == null) throw new ArgumentNullException(nameof(zuordnungObjektIds));

            if (zuordnungObjektIds.Any(x => !_kommentareCache.KommentareLoaded(zuordnung, x)))
            {
                var cache = _fibuClientService.LoadKommentare(MandantId, wirtschaftsjahr?.Id ?? 0L, buchungSearchDate, zuordnung, zuordnungObjektIds);
                foreach (var id in zuordnungObjektIds)
                {
                    _kommentareCache.Clear(zuordnung, id);
                    foreach (var k in cache.EnumerateKommentare(zuordnung, id, DateTime.MinValue))
                        _kommentareCache.AddKommentar(k);
                }
            }

            return _kommentareCache;
        }

        List<GliederungKontoKommentar> IKommentareManagement.LoadKommentarHistory(long kommentarId)
        {
            return _fibuClientService.LoadKommentarHistory(MandantId, kommentarId);
        }

        /// <summary>
        /// Distinct removes repeated objects before saving. A comment that had Id 0 before the save
        /// and is not deleted is added to the cache. Every other comment is replaced with the
        /// service's returned copy.
        /// </summary>
        void IKommentareManagement.SaveKommentare(params GliederungKontoKommentar[] kommentare)
        {
            if (kommentare == null) throw new ArgumentNullException(nameof(kommentare));

            foreach (var k in kommentare.Distinct())
            {
                // Captured before the save, so the choice between adding and replacing rests on
                // the state before the service returns its copy.
                var newly = k.Id == 0L;
                var cache = _fibuClientService.SaveKommentar(k);
                if (!k.Geloescht && newly)
                    _kommentareCache.AddKommentar(cache);
                else
                    _kommentareCache.ReplaceKommentar(cache);
            }
        }

        bool IKommentareManagement.CheckKommentarePermission(bool edit, out string deniedMessage)
        {
            // Editing needs ReweKommentareBearbeiten and reading needs ReweKommentare. The denial
            // message is set only when the check fails.
            if (edit ? Privileges.ReweKommentareBearbeiten : Privileges.ReweKommentare)
            {
                deniedMessage = null;
                return true;
            }
            deniedMessage = edit ? "Sie dürfen Kommentare in vallalia.rewe nicht bearbeiten." : "Sie dürfen Kommentare in vallalia.rewe nicht verwenden.";
            return false;
        }

        void IKommentareManagement.ClearKommentareCache(long wirtschaftsjahrId, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId)
        {
            // The Keine assignment clears the whole comment cache; any other assignment clears
            // only that object's entries.
            if (zuordnung == GliederungKontoKommentar.ReweKommentarZuordnung.Keine)
                _kommentareCache.Clear();
            else
                _kommentareCache.Clear(zuordnung, zuordnungObjektId);
        }

        Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object> IKommentareManagement.LoadKommentareSettings()
        {
            return _fibuClientService.LoadKommentareSettings(MandantId);
        }

        void IKommentareManagement.SaveKommentareSettings(params KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>[] settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            _fibuClientService.SaveKommentareSettings(MandantId, settings);
        }

        object IKommentareManagement.GetKommentarObject(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId)
        {
            return _fibuClientService.LoadKommentarObject(zuordnung, zuordnungObjektId);
        }

        /// <summary>
        /// Is raised only through OnKommentareSettingsChanged, with this model as the sender.
        /// </summary>
        public event PropertyChangedEventHandler KommentareSettingsChanged;

        public void OnKommentareSettingsChanged(PropertyChangedEventArgs e)
        {
            KommentareSettingsChanged?.Invoke(this, e);
        }

        #endregion IKommentareManagement
    }
}
