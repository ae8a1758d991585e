/*
 * Supplies the workflow UI's data access for a single startup client (Mandant) and firm, mostly by
 * forwarding calls to a WorkflowServiceClient. Server payloads are packed with
 * TransportCompressor.Box and unpacked with UnBox. Bookings go through locally resolved
 * repositories, and settings are kept in an Ini store. The constructor must run first: it fixes
 * the client, firm, Mandant container, user list, firm privileges and search license that later
 * members read. Shared state includes the per-Mandant settings cache, the lazily reloaded user
 * dictionary and the sorted customer list built by GetKunden. Dispose drops the client, after
 * which every member that goes through Client or Service throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Vallalia;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Models;
using Vallalia.Data.Stammdaten.Repositories;
using vallalia.TorderelTransfer;
using Vallalia.Fibu.Clearing.Sepa;
using Vallalia.Kanzlei;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using DrariRia;
using Vallalia.Steuern;
using Vallalia.Web;
using Vallalia.Workflow;
using Vallalia.Workflow.Web;
using vallalia.workflow3online.Dialogs;
using vallalia.workflow3.ui.Helpers;
using vallalia.workflow3.ui.Interfaces;
using vallalia.workflow3.ui.Models;
using Vallalia.Common.OsTools.Os;
using Vallalia.Common.OsTools.Text;
using Ionic.Zip;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.Ui.Controls;
using Vallalia.Workflow.Serialization;
using IProzessListItem = Vallalia.Workflow.IProzessListItem;

namespace vallalia.workflow3online.Models
{
    /// <summary>
    /// Everything here is bound to the Mandant and firm passed to the constructor. Other Mandant
    /// ids passed in are mostly reflected only in error messages, and lists are always built from
    /// the startup container.
    /// </summary>
    internal sealed class DataModel : CommonDataModel, IDataModel
    {
        private static readonly Guid ProductId = Guid.Parse("{56D239A3-B135-4BF0-902F-152F0D122CD8}");

        /// <summary>
        /// Captured once from Client.MyUser in the constructor and returned by LoggedInUser. It is
        /// not refreshed later.
        /// </summary>
        private readonly IWorkflowUser myUser;
        private readonly WorkflowPrivilege firmaPrivileges;
        private readonly bool hasSearchLic;
        /// <summary>
        /// Readonly and always non-null after construction, because the constructor throws on a
        /// null Mandant. Members that return containers hand out this same instance.
        /// </summary>
        private readonly MandantContainer mandant;
        /// <summary>
        /// Filled in the constructor and reloaded by EnsureUsers only if it becomes null. Reloads
        /// are guarded by _lock.
        /// </summary>
        private IDictionary<string, IWorkflowUser> allUsers;
        /// <summary>
        /// Sorted customer list shared by every delegate that GetKunden returns. It is rebuilt only
        /// when it is null or when a delegate is called with purgeCache true.
        /// </summary>
        private List<KontoModel> _kundenCache;
        private readonly Ini _ini;
        private WorkflowServiceClient _serviceClient;
        private IAutoSuggestProvider _erfassungsTextAutoSuggestionProvider;

        /// <summary>
        /// Maps a Mandant id to its deserialized settings. Reads, writes and clears all lock on
        /// this dictionary itself, so callers on different threads see one instance per Mandant.
        /// </summary>
        private readonly Dictionary<long, MandantSettingsModel> mandSettingsCache;
        private readonly Dictionary<long, List<SteuerschluesselModel>> _steuerschluesselModelsByKontenplanId =
            new Dictionary<long, List<SteuerschluesselModel>>();
        /// <summary>
        /// Guards the reload of allUsers in EnsureUsers and the snapshot taken in
        /// AlleSachbearbeiter. Monitor locks are reentrant, so taking it again inside EnsureUsers
        /// on the same thread does not block.
        /// </summary>
        private readonly object _lock = new object();

        #region Konstruktor
        /// <summary>
        /// Die Werte, die von der aktiven Firma stammen, werden hier geladen.
        /// </summary>
        internal DataModel(WorkflowServiceClient serviceClient,
                           Mandant mandant,
                           WorkflowFirma firma) : base(true)
        {
            // The client must be assigned before anything else, because the Client and Service
            // properties throw ObjectDisposedException while the field is null. Both _ini and the
            // user load below depend on it.
            this._serviceClient = serviceClient ?? throw new ArgumentNullException(nameof(serviceClient));
            this.CurrentFirma = firma ?? throw new ArgumentNullException(nameof(firma));
            // A null Mandant raises ArgumentNullException before any container is created, so
            // mandant is never null afterwards.
            this.mandant = new MandantContainer(this, mandant ?? throw new ArgumentNullException(nameof(mandant)));
            this.mandSettingsCache = new Dictionary<long, MandantSettingsModel>();
            _ini = new Ini(this.Service);

            this.allUsers = this.Client.GetAllUsers();
            this.myUser = this.Client.MyUser;

            // The client's current firm is set before the firm privileges and the search license
            // are requested, so both requests run against this firm.
            this.Client.CurrentFirma = firma;
            this.firmaPrivileges = this.Client.GetFirmaPrivileges(this.CurrentFirma.Id);
            // Search is licensed per client with the third argument 0. Any result other than Ok
            // disables CanExecVallaliaSearch.
            this.hasSearchLic = this.Client.CheckLicense(WebFeatureId.Search,
                                                         mandant.Id,
                                                         0) == LicenseCheckResult.Ok;
        }

        /// <summary>
        /// Centralises the disposed check. Once Dispose has set the field to null, every call that
        /// goes through here or through Service throws instead of reaching a stale client.
        /// </summary>
        private WorkflowServiceClient Client => this._serviceClient ?? throw new ObjectDisposedException(nameof(DataModel));

        private IWorkflowService Service => this.Client.Service;
        #endregion Konstruktor

        #region IDisposable
        /// <summary>
        /// Only drops the client reference and closes nothing. Calling it twice is harmless.
        /// Afterwards, members that do not touch Client, such as CheckIban or GetSetting, keep
        /// working.
        /// </summary>
        public void Dispose()
        {
            this._serviceClient = null;
        }
        #endregion IDisposable

        #region DataModel
        public MandantContainer StartupMandantContainer
        {
            get => this.mandant;
            // The container is fixed for the lifetime of this instance. Assigning the same
            // instance is accepted as a no-op, and any other value, including null, throws
            // NotSupportedException.
            set
            {
                if (!ReferenceEquals(value, this.mandant))
                {
                    throw new NotSupportedException("Der Mandant kann nach dem Start nicht geändert werden.");
                }
            }
        }

        public override IWorkflowUser LoggedInUser => this.myUser;

        public override WorkflowPrivilege FirmaPrivileges => this.firmaPrivileges;

        void IDataModel.CollectStatistics(int feature, int count)
        {
            // nichts
        }

        /// <summary>
        /// Only clerk (Sachbearbeiter) and web-user accounts get privileges from the server, scoped
        /// to the given Mandant id. Any other account type receives WorkflowPrivilege.Empty without
        /// a server call.
        /// </summary>
        protected override WorkflowPrivilege LoadPrivileges(IWorkflowUser user, long mandantId)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            switch (user.Type)
            {
                case AccountType.Sachbearbeiter:
                case AccountType.WebUser:
                    return this.Client.LoadMandantPrivileges(user.Type, user.Id, mandantId);
                default:
                    return WorkflowPrivilege.Empty;
            }
        }

        public bool CanExecCockpitPro { get => false; }

        /// <summary>
        /// Both the search license and the firm privilege StartVallaliaSearch are required.
        /// </summary>
        public override bool CanExecVallaliaSearch => this.hasSearchLic && this.FirmaPrivileges.StartVallaliaSearch;

        /// <summary>
        /// Starts the search client executable from the directory of the executing assembly.
        /// UseShellExecute must stay false, because Process only passes EnvironmentVariables to the
        /// child when the shell is not used. AspEnvironment.Current is copied into that
        /// environment.
        /// </summary>
        protected override ProcessStartInfo GetVallaliaSearchStartInfo()
        {
            var processStartInfo = new ProcessStartInfo
            {
                UseShellExecute = false,
                FileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Vallalia.WebSearchClient.exe")
            };
            AspEnvironment.Current.CopyTo(processStartInfo.EnvironmentVariables);
            return processStartInfo;
        }

        public bool HasGiroLic => false;

        public string DriveInfo => null;

        /// <summary>
        /// LicenseInfo and Licensee both show the logged-in user's name as read from the client at
        /// call time. They therefore throw after Dispose.
        /// </summary>
        public string LicenseInfo => this.Client.MyUser.NameVorname;

        public string Licensee => this.Client.MyUser.NameVorname;

        protected override ICollection<Steuerschluessel> LoadArchivSteuerschluessel()
        {
            return this.Client.LoadArchivSteuerschluessel();
        }

        /// <summary>
        /// Created on first access with this model as its data source, and the same provider is
        /// returned on later accesses.
        /// </summary>
        public IAutoSuggestProvider ErfassungsTextAutoSuggestionProvider =>
            this._erfassungsTextAutoSuggestionProvider ?? (this._erfassungsTextAutoSuggestionProvider = new ErfassungsTextAutoSuggestionProvider(this));
        /// <summary>
        /// A null or non-positive stsId returns null without a lookup, because the lifted
        /// comparison null &gt; 0 is false. For example, stsId 0 or null yields null, while an id
        /// missing from the Kontenplan's dictionary also yields null.
        /// </summary>
        private SteuerschluesselModel GetSteuerschluessel(long kontenplanId, long? stsId)
        {
            if (stsId > 0L && this.GetSteuerschluessels(kontenplanId).TryGetValue(stsId.Value, out SteuerschluesselModel stsModel))
            {
                return stsModel;
            }
            return null;
        }

        public bool IsSingleMandant => true;

        /// <summary>
        /// A null return means the dialog was cancelled or closed (ShowDialog gave false or null).
        /// Confirming with no text yields an empty string, so callers can tell cancel apart from
        /// empty input.
        /// </summary>
        public string FreeTextDialog(Window owner, string title, string label)
        {
            if (owner == null)
            {
                throw new ArgumentNullException(nameof(owner), "Dialog kann ohne Parent nicht angezeigt werden!");
            }

            var dlg = new BausteinTextInputDialog(title, label, null);
            return dlg.ShowDialog(owner) != true
                       ? null
                       : dlg.Text ?? string.Empty;
        }

        public List<IProzessListItem> LoadProzessVorlagen()
        {
            return new List<IProzessListItem>();
        }

        public List<ProzPositionBase> LoadProzessVorlagenPositionen(IProzessListItem item)
        {
            return new List<ProzPositionBase>();
        }

        public Dictionary<ProzAufgabenList, Dictionary<Guid, ProzAufgabenPos>> LoadAufgabenPositionen(IProzessListItem item, ProzPositionBase prozessPosition)
        {
            return new Dictionary<ProzAufgabenList, Dictionary<Guid, ProzAufgabenPos>>();
        }

        /// <summary>
        /// The service returns a boxed payload that is unpacked into the group list.
        /// LoadZisVorlageWerte likewise boxes the id list on the way out.
        /// </summary>
        public List<KundeninfoGruppe> LoadZisHauptGruppen()
        {
            return TransportCompressor.UnBox<List<KundeninfoGruppe>>(this.Service.LoadZisHauptGruppen());
        }

        public List<KundeninfoWert> LoadZisVorlageWerte(List<long> ids)
        {
            return TransportCompressor.UnBox<List<KundeninfoWert>>(this.Service.LoadZisVorlageWerte(TransportCompressor.Box(ids)));
        }

        public List<long> LoadZisPrueferGruppen(IProzessListItem prozessListItem, List<long> zisPrueferGruppenIds)
        {
            return new List<long>();
        }

        /// <summary>
        /// Returns true when the receipt number may be used. An account id below 1 or an empty
        /// number skips the server check and counts as acceptable. For example, kontoId 0 with
        /// "R-1" returns true, while kontoId 5 with a number the server already has returns false.
        /// </summary>
        public bool CheckBelegnummer(long kontoId, string belegNummer)
        {
            if (kontoId < 1L || string.IsNullOrEmpty(belegNummer))
            {
                return true;
            }

            return !this.Client.ExistsBelegnummer(kontoId, belegNummer);
        }

        /// <summary>
        /// The server returns, per account id, a Sachkonto paired with its simple form. Each pair
        /// becomes a KontoModel whose tax key is resolved in the fiscal year's Kontenplan from the
        /// account's current SteuerschluesselId. An account without CurrentDaten gets a null tax
        /// key.
        /// </summary>
        public override Dictionary<long, KontoModel> LoadSachkontenMandant(Wirtschaftsjahr wirtschaftsjahr,
                                                                           bool ReloadSachKonten = false)
        {
            return
                TransportCompressor.UnBox<Dictionary<long, Tuple<Sachkonto, SachkontoSimple>>>(this.Service.LoadSachkontenMandant(TransportCompressor.Box(wirtschaftsjahr))).
                                    ToDictionary(r => r.Key,
                                                 r =>
                                                 new KontoModel(r.Value.Item1,
                                                                r.Value.Item2,
                                                                this.GetSteuerschluessel(wirtschaftsjahr.KontenplanId,
                                                                                         r.Value.Item1.CurrentDaten?.SteuerschluesselId)));
        }

        public override Kreditoren LoadKreditoren(long mandantId, DateTime stichtag)
        {
            return TransportCompressor.UnBox<Kreditoren>(this.Service.LoadKreditoren(mandantId, stichtag));
        }

        public override Debitoren LoadDebitoren(long mandantId, DateTime stichtag)
        {
            return TransportCompressor.UnBox<Debitoren>(this.Service.LoadDebitoren(mandantId, stichtag));
        }

        /// <summary>
        /// Needs the Mandant object only for its Id. A null Mandant is rejected before the server
        /// is asked.
        /// </summary>
        public override Wirtschaftsjahr GetAktuellesFibuWirtschaftsjahr(Mandant mandant)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }

            return this.Client.GetAktuellesFibuWirtschaftsjahr(mandant.Id);
        }

        public bool CheckIban(string iban)
        {
            return IBANValidator.CheckIban(iban);
        }

        public string CalculateIban(string iban, string ibanRegel, string konto, string land)
        {
            return IBANValidator.CalculateIBAN(iban, ibanRegel, konto, land);
        }

        /// <summary>
        /// A null result means the VAT id passed the check. Otherwise the checker's log text is
        /// returned as the message to show.
        /// </summary>
        public string CheckUstId(string ustId)
        {
            return !UstIdChecker.Check(ustId, out string log) ? log : null;
        }

        /// <summary>
        /// Reads the JSON stored under section "MandantSettings", key "Json" for this Mandant, with
        /// an empty string as the default. Deserialize turns it into a model using standardSettings
        /// for the field layout. This bypasses the cache, so GetMandantSettings should be used for
        /// shared instances.
        /// </summary>
        public MandantSettingsModel ReadMandantSettings(long mandantId, BelegFeldCollection standardSettings)
        {
            return _ini.Read(mandantId, _ini.AppName, "MandantSettings", "Json", string.Empty).
                        Deserialize(mandantId, standardSettings);
        }

        /// <summary>
        /// The first call for a Mandant reads and caches the settings. Later calls return the
        /// cached instance even if they pass different standardSettings, until
        /// ClearMandantSettingsCache or SaveMandantSettings replaces the entry.
        /// </summary>
        public MandantSettingsModel GetMandantSettings(long mandantId, BelegFeldCollection standardSettings)
        {
            lock (this.mandSettingsCache)
            {
                if (this.mandSettingsCache.TryGetValue(mandantId, out MandantSettingsModel settings))
                {
                    return settings;
                }

                settings = this.ReadMandantSettings(mandantId, standardSettings);
                this.mandSettingsCache[mandantId] = settings;
                return settings;
            }
        }

        public void ClearMandantSettingsCache()
        {
            lock (this.mandSettingsCache)
            {
                this.mandSettingsCache.Clear();
            }
        }

        /// <summary>
        /// Settings without a Mandant id of at least 1 are rejected. The write happens before
        /// IsDirty is cleared and the cache is updated, so if the Ini write throws, the model stays
        /// dirty and the cache keeps its previous entry.
        /// </summary>
        public void SaveMandantSettings(MandantSettingsModel settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            if (settings.MandantId < 1L)
            {
                throw new ArgumentException("Mandantenbezogene Einstellungen können ohne Mandant nicht gespeichert werden.", nameof(settings));
            }
            lock (this.mandSettingsCache)
            {
                _ini.Write(settings.MandantId, _ini.AppName, "MandantSettings", "Json", settings.JsonSerialize());
                settings.IsDirty = false;
                this.mandSettingsCache[settings.MandantId] = settings;
            }
        }

        protected override ICollection<Land> LoadLaender()
        {
            return this.Client.LoadLaender();
        }

        /// <summary>
        /// True as soon as the Ini list of booked Mandants holds at least one id, because
        /// GetGebuchteMandanten yields one entry per stored id.
        /// </summary>
        public bool HasGebuchteMandanten => this.GetGebuchteMandanten().Count > 0;

        public override WorkflowFirma CurrentFirma { get; }

        /// <summary>
        /// The delegate, not this method, does the loading. Each call asks the startup container to
        /// load its suppliers (forwarding purgeCache) and then returns a fresh list sorted by
        /// Nummer. The try block covers only the creation of the delegate.
        /// </summary>
        public Func<bool, List<KontoModel>> GetLieferanten(MandantContainer mandant)
        {
            try
            {
                return
                    purgeCache =>
                    {
                        this.StartupMandantContainer.LoadLieferanten(purgeCache);
                        return
                            this.StartupMandantContainer.Lieferanten.
                                 Select(k => k.Value).
                                 OrderBy(k => k.Nummer).
                                 ToList();
                    };
            }
            catch (Exception ex)
            {
                TraceException(ex,
                               $"GetLieferanten{mandant?.Id}");

                throw new InvalidOperationException($"GetLieferanten({mandant?.Id}) hat einen Fehler verursacht",
                                                    ex);
            }
        }

        /// <summary>
        /// Unlike GetLieferanten, the delegate does not reload the container. It sorts the
        /// container's current Kunden by Nummer once and keeps that list in _kundenCache. For
        /// example, a call with false after a first call returns the same list instance, and a call
        /// with true rebuilds it. Null Kunden yields an empty list, which is cached as well.
        /// </summary>
        public Func<bool, List<KontoModel>> GetKunden(MandantContainer mandant)
        {
            try
            {
                return
                    purgeCache =>
                    {
                        if (purgeCache)
                        {
                            this._kundenCache = null;
                        }
                        return this._kundenCache ??
                               (this._kundenCache = (this.StartupMandantContainer.Kunden ?? new Dictionary<long, KontoModel>()).
                                    Select(k => k.Value).
                                    OrderBy(k => k.Nummer).
                                    ToList());
                    };
            }
            catch (Exception ex)
            {
                TraceException(ex,
                               $"GetKunden({mandant?.Id})");

                throw new InvalidOperationException($"GetKunden({mandant?.Id}) hat einen Fehler verursacht",
                                                    ex);
            }
        }

        /// <summary>
        /// Always answers with the startup container. If details are requested and not all data is
        /// loaded yet, all details are loaded into it through the base class's LoadMandantDetails
        /// before it is returned. Failures are traced and rethrown as InvalidOperationException
        /// with the original as inner exception.
        /// </summary>
        public MandantContainer GetMandant(long mandantId, bool ensureDetails)
        {
            try
            {
                MandantContainer mCont = this.StartupMandantContainer;
                if (!ensureDetails || mCont.LoadedData == MandantDaten.All)
                {
                    return mCont;
                }

                this.LoadMandantDetails(this.mandant, MandantDaten.All, CancellationToken.None);
                return mCont;

            }
            catch (Exception ex)
            {
                TraceException(ex,
                               $"GetMandant({mandantId}, {ensureDetails})");
                throw new InvalidOperationException($"GetMandant({mandantId},{ensureDetails}) hat einen Fehler verursacht",
                                                    ex);
            }
        }

        /// <summary>
        /// A null Mandant throws ArgumentNullException before the server call. Otherwise the
        /// requested detail set is loaded for its id and the cancellation token is forwarded.
        /// </summary>
        protected override (Wirtschaftsjahr WirtschaftsJahr,
                            List<Kostenstelle> Kostenstellen,
                            Sachkonten Sachkonten,
                            Dictionary<long, SachkontoSimple> SachkontenSimple, Kreditoren Kreditoren,
                    Debitoren Debitoren) LoadMandantDetailsCore(Mandant mandant,
                                                             MandantDaten details,
                                                             CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.Client.LoadMandantDetails(mandant?.Id ?? throw new ArgumentNullException(nameof(mandant)),
                                                  details,
                                                  cancellationToken);
        }

        public ICollection<IProzessListItem> LoadProzessListItems(List<ProzessDataModel> prozessVorlagen,
                                                                  bool alleCockpitsAnzeigen)
        {
            return Array.Empty<IProzessListItem>();
        }

        public bool Cockpitten(WorkflowObjekt workflowObjekt, DokBase document)
        {
            return false;
        }

        public bool CreateAdresse(Window parentWindow)
        {
            return false;
        }

        public Vallalia.Common.SysInfoLoader GetSysInfoLoader()
        {
            return null;
        }

        public void StartEdLohn(bool forceDemo)
        {
            System.Diagnostics.Process.Start("javaws.exe", @"https://www.edlohn.de/app/lohnproEditor.jnlp");
        }

        /// <summary>
        /// Produces one entry per id stored in the Ini list, and each entry is the startup
        /// container. For example, two stored ids give a two-element list holding the same
        /// container twice.
        /// </summary>
        public IList<MandantContainer> GetGebuchteMandanten()
        {
            return this._ini.GebuchteMandanten.Select(l => this.StartupMandantContainer).ToList();
        }

        /// <summary>
        /// Removes every occurrence of the id, including duplicates. The pruned list is then
        /// assigned back to GebuchteMandanten, because changing the list alone does not store it.
        /// </summary>
        public void ResetGebuchteMandanten(long mandantId)
        {
            var gebuchteMandanten = this._ini.GebuchteMandanten;
            gebuchteMandanten.RemoveAll(m => m == mandantId);
            this._ini.GebuchteMandanten = gebuchteMandanten;
        }

        public bool DoTorderelExport(Window parentWindow, MandantContainer mandant)
        {
            return false;
        }

        /// <summary>
        /// Forwards the lock request to the server. isNewer and isArchived report the server-side
        /// state of the object relative to the given timestamp, and allowArchived decides whether
        /// archived objects may be locked.
        /// </summary>
        public IObjectLock LockObjekt(long workflowObjektId,
                                            DateTime timestamp,
                                            bool allowArchived,
                                            out bool isNewer,
                                            out bool isArchived)
        {
            return this.Client.LockObjekt(workflowObjektId,
                                          timestamp,
                                          allowArchived,
                                          out isNewer,
                                          out isArchived);
        }

        public Dictionary<ProzAufgabenList, Dictionary<Guid, ProzAufgabenPos>>
            LoadAufgabenPositionen(List<ProzessDataModel> prozessPositionen,
                                   CockpitMethodenTypen methode,
                                   long vorlageId,
                                   long prozessId,
                                   string zuordnung,
                                   out Guid hostPositionGuid)
        {
            hostPositionGuid = Guid.Empty;
            return new Dictionary<ProzAufgabenList, Dictionary<Guid, ProzAufgabenPos>>();
        }

        /// <summary>
        /// While the startup container exists, which the constructor guarantees, only that
        /// container is returned, wrapped in a one-element array. The date range is not consulted.
        /// </summary>
        public IList<MandantContainer> LoadMandanten(DateTime suchzeitraumstart, DateTime suchzeitraumende)
        {
            return this.mandant != null
                       ? (IList<MandantContainer>) new[] {this.mandant}
                       : this.Client.LoadMandanten(out IWorkflowUser _).
                              Select(m => new MandantContainer(this, m)).
                              ToList();
        }

        /// <summary>
        /// EnsureUsers reloads the dictionary only if it is null, so this normally returns the
        /// dictionary loaded in the constructor. The caller receives the shared instance, not a
        /// copy.
        /// </summary>
        public override IDictionary<string, IWorkflowUser> GetAllusers()
        {
            this.EnsureUsers();
            return this.allUsers;
        }

        /// <summary>
        /// Holds _lock while copying the values, so the snapshot list is taken against a complete
        /// dictionary even if a reload is in progress on another thread.
        /// </summary>
        public List<IWorkflowUser> AlleSachbearbeiter()
        {
            lock (this._lock)
            {
                this.EnsureUsers();
                return this.allUsers.Values.ToList();
            }
        }
        public Dictionary<long, PrueferGruppe> LoadPrueferGruppen(CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.Client.LoadPrueferGruppen();
        }

        void IDataModel.SavePrueferGruppen(PrueferGruppe[] groups)
        {
            throw new NotSupportedException("Die Prüfergruppen können in vallalia.onlineworkflow nicht gespeichert werden.");
        }

        /// <summary>
        /// Because the method is async, the ArgumentException for an empty folder surfaces when the
        /// returned task is awaited. A missing folder returns a message instead. The zip name and
        /// booking arguments are computed on the calling thread, and only the server call and file
        /// write run on the thread pool. A null result means success, and any exception there is
        /// turned into its message.
        /// </summary>
        public async Task<string> TorderelExtfExport(WorkflowItemModel item, string destFolder)
        {
            if (string.IsNullOrEmpty(destFolder))
            {
                throw new ArgumentException("Kein Zielverzeichnis angegeben.");
            }
            if (!Directory.Exists(destFolder))
            {
                return "Das Zielverzeichnis " + destFolder + " ist nicht vorhanden.";
            }
            string torderelZipPath = GetTorderelExtExportZipName(destFolder, item.WorkflowObjekt);
            var buchenArgs = item.GetBuchenArgs(null, false, out bool _, out Dictionary<Guid, WorkflowPosition> _);
            MandantSettingsModel mm = item.MandantSettingsModel;
            return
                await Task.Run(() =>
                {
                    try
                    {
                        using (Stream stream = this.Client.CreateTorderelExtfZip(item.WorkflowObjekt.MandantId,
                                                                       mm.TorderelBeraterNummer,
                                                                       mm.TorderelMandantenNummer,
                                                                             buchenArgs))
                        {
                            // File.Create overwrites an existing file of the same name, and the
                            // server stream is copied into it completely before both streams are
                            // disposed.
                            using (FileStream fileStream = File.Create(torderelZipPath))
                            {
                                stream.CopyTo(fileStream);
                            }
                        }

                        return null;
                    }
                    catch (Exception exception)
                    {
                        return exception.Message;
                    }
                });
        }

        /// <summary>
        /// Sends the booking arguments to the server. The result tuple carries success, the new
        /// entry (Erfassung) id and messages. The id is written to the item only on success, while
        /// the message list is handed back in both cases.
        /// </summary>
        public bool Transfer(WorkflowItemModel item,
                                      Konto interimsKonto,
                                      bool mitKommentaren,
                                      out List<string> error)
        {
            var buchenArgs = item.GetBuchenArgs(interimsKonto,
                                                mitKommentaren,
                                                out bool _,
                                                out Dictionary<Guid, WorkflowPosition> _);

            Tuple<bool, long, List<string>> result = TransportCompressor.UnBox<Tuple<bool, long, List<string>>>(this.Service.Transfer(item.WorkflowObjekt.MandantId,
                                                                              TransportCompressor.Box(buchenArgs)));
            if (result.Item1)
            {
                item.ErfassungsId = result.Item2;
            }
            error = result.Item3;
            return result.Item1;
        }
        /// <summary>
        /// Books locally through the resolved FIBU repository with onlyCheck false, and disposes
        /// the repository afterwards. An empty error dictionary means success. The item then gets
        /// the id of the first booking created for these arguments, or 0 when none was returned.
        /// Otherwise all error messages are flattened into one list.
        /// </summary>
        public bool Buchen(WorkflowItemModel item,
                           Konto interimsKonto,
                           bool mitKommentaren,
                           out List<string> error)
        {
            var buchenArgs = item.GetBuchenArgs(interimsKonto,
                                                mitKommentaren,
                                                out bool _,
                                                out Dictionary<Guid, WorkflowPosition> _);
            using (IFibuDatenRepository repos = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>())
            {
                Dictionary<ExternBuchungArgs, List<ExternBuchung>> result =
                    repos.ExternBuchen(item.WorkflowObjekt.MandantId,
                                       Buchungsquellen.Workflow,
                                       new[] { buchenArgs },
                                       onlyCheck: false,
                                       buchenErrors: out Dictionary<ExternBuchungArgs, List<string>> results);
                if (results.Count == 0)
                {
                    error = new List<string>();
                    item.ErfassungsId = result[buchenArgs].FirstOrDefault()?.Id ?? 0L;
                    return true;
                }
                else
                {
                    error = results.Values.SelectMany(x => x).ToList();
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds the TORDEREL archive zip, containing the document, document.xml and the booking data
        /// XML. It then always returns false and appends a message that upload is unavailable. The
        /// caller's error list is created if null.
        /// </summary>
        public bool Datevven(WorkflowItemModel item,
                                      string zipFileName,
                                      Konto interimsKonto,
                                      string absender,
                                      bool bezahlt,
                                      ref List<string> error)
        {
            int beraterNummer = item.MandantSettingsModel.TorderelBeraterNummer;
            int mandantenNummer = item.MandantSettingsModel.TorderelMandantenNummer;
            DokBase dokument = item.WorkflowObjekt.Dokument;

            // The document's file name without extension names both the booking XML entry in the
            // zip and the extension declared in document.xml, so the two match. For example,
            // "Rechnung.pdf" gives "Rechnung.xml".
            var bezeichner = Path.GetFileNameWithoutExtension(dokument.Dateiname);
            var docs = new List<Document>
                       {
                           new Document(DocumentType.CombinedBookingFile,
                                        vallalia.TorderelTransfer.Process.Belegdaten, dokument.DokumentGuid, new Collection<Extension>
                                            {
                                                new Extension(bezeichner + ".xml", ExtensionType.TorderelBelegdaten,
                                                              new Dictionary<string, string>
                                                                  {
                                                                      {
                                                                          "1",
                                                                          item.BelegDatum.ToString("yyyy-MM")
                                                                      },
                                                                      {"3", "Eingangsrechnungen"}
                                                                  }),
                                                new Extension(dokument.Dateiname, ExtensionType.Email)
                                            })
                       };
            var archive = new Archive(beraterNummer,
                                      mandantenNummer,
                                      new Collection<string> { "Vallalia", "Rechnungswesen" },
                                      docs,
                                      "Belegdaten");

            using (MemoryStream documentxml = new MemoryStream())
            using (MemoryStream microxml = new MemoryStream())
            using (var zip = new ZipFile(zipFileName) { ParallelDeflateThreshold = -1 })
            {
                string fileName = item.GetTempFileName();
                // The item's temporary copy of the document is added at the archive root, and the
                // entry is renamed to the document's original Dateiname.
                zip.AddFile(fileName, "").FileName = dokument.Dateiname;

                XmlWriter.Write(archive, documentxml, "vallalia.workflow3", null);

                // XmlWriter leaves the stream positioned at its end. Rewinding is needed because
                // the zip entry reads the stream from its current position when Save runs.
                documentxml.Seek(0L, SeekOrigin.Begin);
                zip.AddEntry("document.xml", documentxml);

                LedgerImport micro;

                // All three modes share the header fields. The flag is true for a supplier, false
                // for a customer and null for neither. A BelegFrist of DateTime.MinValue counts as
                // no due date, a discount is passed only when it is above zero, and a missing tax
                // key falls back to a rate of 19. Any other mode throws before Save, so no archive
                // is written.
                switch (item.WorkflowObjekt.BelegPositionenVerwendung)
                {
                    case BelegPositionenVerwendung.EinPosition:

                        // A single ledger position carries the whole receipt amount with the
                        // receipt-level tax key, texts, contra account and cost centre.
                        micro = new LedgerImport(item.BelegDatum,
                                                       item.BelegNummer1,
                                                       item.Lieferant != null ? (bool?) true : item.Kunde != null ? (bool?) false : null,
                                                       item.Konto.Nummer.ToLong(),
                                                       item.Adresse.Bezeichnung,
                                                       item.Adresse.Ort,
                                                       null,
                                                       item.Konto?.PersonenDaten?.UstId,
                                                       bezahlt,
                                                       item.BelegFrist != DateTime.MinValue
                                                           ? item.BelegFrist
                                                           : (DateTime?) null,
                                                       item.BelegSkonto1 > decimal.Zero ? item.BelegSkonto1 : (decimal?) null,
                                                       new List<LedgerPosition>
                                                       {
                                                           new LedgerPosition(item.IsGutschrift,
                                                                              item.BelegBetrag,
                                                                              item.BelegSteuerschluessel?.Satz ?? 19.00m,
                                                                              item.WorkflowObjekt.ErfassungsText,
                                                                              item.WorkflowObjekt.BelegText,
                                                                              item.BelegGegenKonto.Nummer.ToLong(),
                                                                              item.BelegGegenKonto.Bezeichnung,
                                                                              item.BelegKostenstelle?.Nummer)
                                                       });
                        break;

                    case BelegPositionenVerwendung.Summenrechnen:

                        // One ledger position per receipt position. Tax key, contra account and
                        // cost centre come from the position only where IsPositionField marks that
                        // field as position-level, otherwise from the receipt. The texts always
                        // come from the workflow object.
                        micro = new LedgerImport(item.BelegDatum,
                                                       item.BelegNummer1,
                                                       item.Lieferant != null ? (bool?) true : item.Kunde != null ? (bool?) false : null,
                                                       item.Konto.Nummer.ToLong(),
                                                       item.Adresse.Bezeichnung,
                                                       item.Adresse.Ort,
                                                       null,
                                                       item.Konto?.PersonenDaten?.UstId,
                                                       bezahlt,
                                                       item.BelegFrist != DateTime.MinValue
                                                           ? item.BelegFrist
                                                           : (DateTime?) null,
                                                       item.BelegSkonto1 > decimal.Zero ? item.BelegSkonto1 : (decimal?) null,
                                                       item.BelegModel.Positions.
                                                            Select(p => new LedgerPosition(item.IsGutschrift,
                                                                                           p.Betrag.GetValueOrDefault(),
                                                                                           item.IsPositionField(BelegFeld.Steuerschluessel)
                                                                                               ? p.Steuerschluessel?.Satz ?? 19m
                                                                                               : item.BelegSteuerschluessel?.Satz ?? 19.00m,
                                                                                           item.WorkflowObjekt.ErfassungsText,
                                                                                           item.WorkflowObjekt.BelegText,
                                                                                           item.IsPositionField(BelegFeld.Gkonto)
                                                                                               ? p.GegenkontoNummer.ToLong()
                                                                                               : item.BelegGegenKonto.Nummer.ToLong(),
                                                                                           item.IsPositionField(BelegFeld.Gkonto)
                                                                                               ? p.Gegenkonto.Bezeichnung
                                                                                               : item.BelegGegenKonto.Bezeichnung,
                                                                                           item.IsPositionField(BelegFeld.Solmerex)
                                                                                               ? p.Kostenstelle?.Nummer
                                                                                               : item.BelegKostenstelle?.Nummer)).
                                                            ToList());
                        break;

                    case BelegPositionenVerwendung.JedePositionEinBuchungssatz:
                        // Same as the summed variant, except that when Erfassungstext is a
                        // position field both texts also come from each position. For example,
                        // with only Gkonto marked, each position keeps its own contra account but
                        // shares the receipt's texts and tax rate.
                        micro = new LedgerImport(item.BelegDatum,
                                                       item.BelegNummer1,
                                                       item.Lieferant != null ? (bool?) true : item.Kunde != null ? (bool?) false : null,
                                                       item.Konto.Nummer.ToLong(),
                                                       item.Adresse.Bezeichnung,
                                                       item.Adresse.Ort,
                                                       null,
                                                       item.Konto?.PersonenDaten?.UstId,
                                                       bezahlt,
                                                       item.BelegFrist != DateTime.MinValue
                                                           ? item.BelegFrist
                                                           : (DateTime?) null,
                                                       item.BelegSkonto1 > decimal.Zero ? item.BelegSkonto1 : (decimal?) null,
                                                       item.BelegModel.Positions.
                                                            Select(p => new LedgerPosition(item.IsGutschrift,
                                                                                           p.Betrag.GetValueOrDefault(),
                                                                                           item.IsPositionField(BelegFeld.Steuerschluessel)
                                                                                               ? p.Steuerschluessel?.Satz ?? 19m
                                                                                               : item.BelegSteuerschluessel?.Satz ?? 19.00m,
                                                                                           item.IsPositionField(BelegFeld.Erfassungstext)
                                                                                               ? p.ErfassungsText
                                                                                               : item.WorkflowObjekt.ErfassungsText,
                                                                                           item.IsPositionField(BelegFeld.Erfassungstext)
                                                                                               ? p.BuchungsText
                                                                                               : item.WorkflowObjekt.BelegText,
                                                                                           item.IsPositionField(BelegFeld.Gkonto)
                                                                                               ? p.GegenkontoNummer.ToLong()
                                                                                               : item.BelegGegenKonto.Nummer.ToLong(),
                                                                                           item.IsPositionField(BelegFeld.Gkonto)
                                                                                               ? p.Gegenkonto.Bezeichnung
                                                                                               : item.BelegGegenKonto.Bezeichnung,
                                                                                           item.IsPositionField(BelegFeld.Solmerex)
                                                                                               ? p.Kostenstelle?.Nummer
                                                                                               : item.BelegKostenstelle?.Nummer)).
                                                            ToList());
                        break;

                    default: throw new ArgumentOutOfRangeException();
                }

                // The sender name is passed through Extensions.Limit with a limit of 40 before it
                // is written into the booking XML.
                XmlWriter.Write(micro, microxml, "vallalia.workflow3", Vallalia.Workflow.Extensions.Limit(absender, 40));

                microxml.Seek(0L, SeekOrigin.Begin);
                zip.AddEntry(bezeichner + ".xml", microxml);
                // Save reads both memory streams, so they may only be closed after this call. The
                // using blocks would dispose them anyway.
                zip.Save();
                microxml.Close();
                documentxml.Close();
                if (error == null)
                {
                    error = new List<string>();
                }
                error.Add("Upload zum TORDEREL-Server derzeit außer Betrieb");
            }

            return false;
        }


        /// <summary>
        /// Reads a typed value from the Ini store by section and key, and returns defaultValue when
        /// the store supplies it.
        /// </summary>
        public T GetSetting<T>(string section,
                                     string key,
                                     T defaultValue)

        {
            return _ini.Read(section, key, defaultValue);
        }

        public void SetSetting<T>(string section,
                                        string key,
                                        T value)
        {
            _ini.Write(section, key, value);
        }

        /// <summary>
        /// Runs the action immediately on the calling thread and reports true. An exception from
        /// the action propagates to the caller.
        /// </summary>
        public bool LockSettings(Action lockedAction)
        {
            lockedAction();
            return true;
        }
        /// <summary>
        /// Double-checked loading: the unlocked null test avoids taking the lock in the common
        /// case, and the second test inside the lock stops two threads from both reloading.
        /// </summary>
        private void EnsureUsers()
        {
            if (this.allUsers != null)
            {
                return;
            }

            lock (this._lock)
            {
                if (this.allUsers != null)
                {
                    return;
                }

                this.allUsers = this.Client.GetAllUsers();
            }
        }

        /// <summary>
        /// Builds a creation model from the arguments and creates the supplier in the given Mandant
        /// through a locally resolved account repository, which is disposed afterwards. BLZ and
        /// account number are stored as their decimal strings, so 0 becomes "0". The number is left
        /// null in the model.
        /// </summary>
        public Kreditor CreateLieferant(MandantContainer mandant,
                                        bool natuerlichePerson,
                                        Geschlechter geschlecht,
                                        string name,
                                        string vorname,
                                        string branche,
                                        string laenderCode,
                                        string plz,
                                        string ort,
                                        string strasse,
                                        string hausnummer,
                                        long blz,
                                        string telefon,
                                        string telefax,
                                        string telefonMobil,
                                        string eMail,
                                        string iban,
                                        string bic, long kontonummer,
                                        string steuernummer,
                                        string ustId)
        {
            var model = new KreditorCreationModel(natuerlichePerson)
                        {
                            BIC = bic,
                            Branche = branche,
                            BLZ = blz.ToString(),
                            City = ort,
                            CountryIsoAlpha2 = laenderCode,
                            Email = eMail,
                            Geschlecht = geschlecht,
                            IBAN = iban,
                            Kontonummer = kontonummer.ToString(),
                            Name = name,
                            Number = null,
                            Mobile = telefonMobil,
                            Street = strasse,
                            StreetNumber = hausnummer,
                            TaxNumber = steuernummer,
                            Telefon = telefon,
                            Telefax = telefax,
                            UstId = ustId,
                            Vorname = vorname,
                            Zipcode = plz
                        };
            using (IKontoRepository repos = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
            {
                return repos.CreateKreditor(mandant.Id, model);
            }
        }

        /// <summary>
        /// Wraps the created Kreditor in a KontoModel and registers it in the container's
        /// Lieferanten under the Kreditor's Id. The same model instance is returned to the caller.
        /// </summary>
        public KontoModel AddLieferant(MandantContainer mandant, Kreditor kreditor)
        {
            var lieferant = new KontoModel(kreditor);
            mandant.Lieferanten.Add(kreditor.Id, lieferant);
            return lieferant;
        }

        #region Hilfsmethoden
        /// <summary>
        /// The message is built with string.Format from format and args, and the exception's
        /// Formatted text is appended after it.
        /// </summary>
        private static void TraceException(Exception exception, string format, params object[] args)
        {
            Trace.TraceError($"Fehler in {string.Format(format, args)}: {exception.Formatted()}");
        }

        /// <summary>
        /// Loads workflow items with the given status for the startup Mandant only, and maxNum is
        /// forwarded unchanged.
        /// </summary>
        public List<WorkflowItem> LoadAll(WorkflowStatus status, int maxNum = 0)
        {
            return Client.LoadAll(status,
                                  new[] { StartupMandantContainer.Id },
                                  maxNum: maxNum);
        }

        public WorkflowItem LoadObjekt(long id,
                                       CancellationToken cancellationToken = default)
        {
            return this.Client.LoadObjekt(id, cancellationToken);
        }

        /// <summary>
        /// A null object raises ArgumentNullException before the server is asked for the document
        /// stream.
        /// </summary>
        protected override Stream OpenDokument(WorkflowObjekt objekt)
        {
            return this.Client.OpenDokument(objekt?.Id ?? throw new ArgumentNullException(nameof(objekt)));
        }

        public long FindMandantProzess(long mandantId)
        {
            return this.Service.FindMandantProzess(mandantId);
        }

        /// <summary>
        /// Licences are always checked against the startup Mandant's id.
        /// </summary>
        protected override LicenseCheckResult CheckLicenceCore(WorkflowLicence license)
        {
            return this.Client.CheckWorkflowLicence(license, this.mandant.Id);
        }

        /// <summary>
        /// Copies server results back into the object the caller still holds. Both must have
        /// exactly the same runtime type, otherwise ArgumentException is thrown. With
        /// allProperties, every readable and writable property of result is copied to the
        /// same-named property of source. Without it, only the id, the audit fields and Geloescht
        /// are copied. Changed is copied in both modes.
        /// </summary>
        private static void MergeResult<T>(T result,
                                           T source,
                                           bool allProperties = false) where T : BaseObject
        {
            if (result.GetType() != source.GetType())
            {
                throw new ArgumentException("Eingabe und Ausgabe bei Serveraufruf unterschiedliche Typen");
            }

            if (allProperties)
            {
                PropertyInfo[] sourceProperties = result.GetType().GetProperties().Where(p => p.CanWrite && p.CanRead).ToArray();
                PropertyInfo[] destProperties = source.GetType().GetProperties();
                foreach (PropertyInfo property in sourceProperties)
                {
                    destProperties.FirstOrDefault(x => x.Name == property.Name)?.SetValue(source, property.GetValue(result));
                }

                source.Changed = result.Changed;
                return;
            }

            source.Id = result.Id;
            source.ErstelltVon = result.ErstelltVon;
            source.ErstelltAm = result.ErstelltAm;
            source.GeaendertVon = result.GeaendertVon;
            source.GeaendertAm = result.GeaendertAm;
            source.Geloescht = result.Geloescht;
            source.Changed = result.Changed;
        }
        #endregion Hilfsmethoden

        protected override ICollection<Bank> LoadBanken()
        {
            return this.Client.LoadBanken().Values;
        }

        protected override Dictionary<string, List<string>> LoadCities(string isoCode2)
        {
            return this.Client.LoadCities(isoCode2);
        }

        /// <summary>
        /// Server failures are not thrown to the caller. The exception message goes into error and
        /// null is returned, while success leaves error null and returns the saved item.
        /// </summary>
        public WorkflowItem SaveObjekt(WorkflowItem workflowObjekt,
                                       out string error)
        {
            try
            {
                error = null;
                return this.Client.SaveObjekt(workflowObjekt);
            }
            catch (Exception exception)
            {
                error = exception.Message;
                return null;
            }
        }

        #endregion DataModel
    }
}
