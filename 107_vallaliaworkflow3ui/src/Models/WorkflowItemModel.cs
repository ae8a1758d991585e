/*
 * Wraps one workflow business object for the WPF workflow UI and exposes its state as bindable
 * properties and commands. The constructors chain in a fixed order. The parameterless one builds
 * the context menu and the dialog commands. The dispatcher overload checks its arguments and
 * builds the booking commands and the ActionsModel. The public overloads then either load an
 * existing WorkflowItem or create a new one from a file. Setters that change the sender or booking
 * data first call TryLock and write through to WorkflowObjekt. Setting a customer or a supplier
 * clears the other one and the clerk.
 */
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.Common.OsTools.Sets;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using Vallalia.ComponentModel;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Drawing;
using Vallalia.Extensions;
using Vallalia.ExtractZugFerd;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen;
using DrariRia;
using DrariRia.UI.Providers;
using Vallalia.Windows.Input;
using Vallalia.Workflow;
using Vallalia.Win32;
using vallalia.workflow3.ui.Models.Bausteine;
using vallalia.workflow3.ui.Models.Projekte;
using vallalia.workflow3.ui.Ocr;
using vallalia.workflow3.ui.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using MessageBox = Vallalia.Common.Ui.Controls.MessageBox;
using MessageBoxButton = Vallalia.Common.Ui.Controls.MessageBoxButton;

namespace vallalia.workflow3.ui.Models
{
#pragma warning disable IDE1006 // Naming Styles
    [DebuggerDisplay("{ItemId}")]
    [VariableGroup(1, "Dokument", "Werte aus dem Dokument")]
    [VariableGroup(100, "Allgemein", "Gemeinsame Werte", false, 1, "9932CC")]
    [VariableGroup(120, "Beleg", "Werte speziell aus Rechnungen und Gutschriften", false, 1, "0000FF")]
    internal sealed partial class WorkflowItemModel : PropertyChangedNotifierObject, IPruefersDisplayModel, INotifyPropertyChanged, IComparable<WorkflowItemModel>, IDisposable, IIncrementLocked, IHasHelp
    {
        private readonly Dispatcher _dispatcher;
        private WorkflowModel _workflowModel;
        private string _tempFileName;
        private MandantContainer _selectedMandant;
        private bool _hasAdresse;
        private bool _hasSachbearbeiter;
        private bool _hasLieferant;
        private bool _hasKunde;
        private BelegSortableModel _belegModel;
        private IMasterItem currentGruppeOrCockpit;
        private IMasterItem _currentCockpit;
        private ITreeNode _currentProcessItem;
        private IObjectLock objectLock;
        private int _reloadTries;
        private ObservableCollection<OcrGroup> _ocrGroups1;
        private ObservableCollection<OcrGroup> _ocrGroups2;
        private OcrResult _ocrValues;
        private string _ocrError;
        private bool? _mandatoriesOk;
        private string _dataErrors;
        private DisplayAdresse _adresse;
        private KontoModel _kunde;
        private KontoModel _lieferant;
        private SteuerschluesselModel _belegSteuerschluessel;
        private KontoModel _belegGegenKonto;
        private IWorkflowUser _sachbearbeiter;
        private ObservableCollection<IPostIt> postIts;
        private ObservableCollection<IPostIt> kommentare;
        private ObservableCollection<IPostIt> verlauf;
        private Rechnungsdaten _zugFerdDaten;
        private long _lastCockpitPrueferGruppenId;
        private List<ProzessDataModel> _cockpitConfigs;
        private string _pdfPassword;
        private ObservableCollection<IMasterItem> _pruefergruppen;
        private KontoModel _belegOnlineKonto;
        private System.Windows.Input.ICommand _loadOcrCommand;
        private DelegateCommand<IOcrValue> _externalValueCommand;
        private readonly ContextMenuItem stornierenContextMenuItem;
        private MandantSettingsModel _mandantSettingsModel;
        private bool? existBelegNr;
        private WorkflowItem workflowObjekt;
        private bool overrideLocked;
        private bool? pruefungOk;
        /// <summary>
        /// Starts at -1; the file-based constructor sets ExpandedItem to 0 for new documents.
        /// </summary>
        private int _expandedItem = -1;

        /// <summary>
        /// Builds only what needs no dispatcher or workflow model: the user message list, the
        /// dialog commands and the context menu. It is always reached through the constructor
        /// chain, so these exist before any item data is loaded.
        /// </summary>
        private WorkflowItemModel()
        {
            userMessages = new ObservableCollection<ErrorMessage>();
            ProjektClickedCommand = new ActionCommand<IMasterItem>(PruefergruppeClicked);
            CockpitClickedCommand = new ActionCommand<Cockpit>(CockpitClicked);
            StornierenCommand = new ActionCommand(AskStorno);
            // Editing commands such as choosing a mandant, changing the sender, commenting and
            // creating a supplier are disabled once the status carries the Archiv flag.
            ChooseMandantCommand = new ActionCommand(ChooseMandant, () => !IsArchive);
            ResetMandantCommand = new ActionCommand(ResetMandant, CanResetMandant);
            ChangeAbsenderCommand = new ActionCommand<string>(ChangeAbsender, _ => !IsArchive);
            ClearAbsenderCommand = new ActionCommand(ClearAbsender, CanClearAbsender);
            AddKommentarCommand = new ActionCommand(AddKommentar, () => !IsArchive);
            CreateLieferantCommand = new ActionCommand(CreateNewLieferant, () => !IsArchive);
            // Kept in a field as well as in the menu list. It delegates to StornierenCommand, so
            // the menu entry is enabled exactly when that command can execute.
            stornierenContextMenuItem = new ContextMenuItem(
                this,
                "Stornieren",
                '\uF00D',
                x => StornierenCommand.Execute(),
                this,
                _ => StornierenCommand.CanExecute());
            ContextMenuItems = new List<ContextMenuItem>
            {
                new ContextMenuItem(this, "ID kopieren", '\uF097', o => { try { Clipboard.SetText(ItemId);} catch {/* ignore */} }),
                new ContextMenuItem(this, "Als Link kopieren", '\uF0C1', o => { try { ClipboardHelper.CopyLinkToClipboard($"hmdworkflow3://showitem?id={ItemId}{(IsArchive ? "&archive=true" : "")}", ItemId); } catch {/* ignore */} }),
                new ContextMenuItem(this, "Drucken", '\uF02F', o =>
                {
                    try
                    {
                        var dFn = DocumentFullName();
                        // The print verb hands the file to the shell's registered print handler
                        // for its type, so nothing is printed in-process.
                        Process.Start(new ProcessStartInfo(dFn)
                        {
                            Verb = "print"
                        });
                    }
                    catch (Exception ex) when (ex.HResult == -2147467259)
                    {
                        Trace.TraceWarning(ex.Message);
                        MessageBox.Show(
                            Application.Current.MainWindow as WindowBaseExt,
                            "Es kann keine Standardanwendung zum Drucken für dieses Format gefunden werden.",
                            "Fehler", MbIcons.Error,
                            buttons: new MessageBoxButton("\uF00C", "Ok", isDefault: true));
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(Application.Current.MainWindow as WindowBaseExt,
                                        $"{ex}",
                                        "Datei konnte nicht gedruckt werden", MbIcons.Error,
                                        buttons: new MessageBoxButton("\uF00C", "Ok", isDefault: true));
                    }

                }),
                stornierenContextMenuItem,
                new ContextMenuItem(this, "Entfernen", '\uF12D', _ => RemoveNew(), this, _ => IsNew),
                null,
                new ContextMenuItem(this, "Dokument im Cockpit anspringen",
                    '\uF016', o =>
                    {
                         // Runs on a separate thread so starting the external process does not
                         // block the UI. The menu argument arrives as the thread parameter and is
                         // cast back to the item model.
                         new Thread(q => 
                         {
                             var im = q as WorkflowItemModel;
                             if (im?.CurrentCockpit is Cockpit c)
                             {
                                 Process processToStart = null;
                                 try
                                 {
                                     // IsBusy belongs to the UI side, so every change to it from
                                     // this thread is queued on the system model's dispatcher
                                     // instead of being set directly.
                                     WorkflowModel.SystemModel.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                                     {
                                         WorkflowModel.IsBusy = true;
                                     }));
                                     // Produces "/prozess:<EmpfaengerCockpitProzessGuid>
                                     // /jumpto:<HostPositionGuid>", for example "/prozess:aaa…
                                     // /jumpto:bbb…", with both GUIDs in their default string
                                     // form.
                                     var commandLine = $"{@"/prozess:" + im.WorkflowObjekt.EmpfaengerCockpitProzessGuid.ToString() + @" /jumpto:" + c.HostPositionGuid.ToString()}";
                                     processToStart = Process.Start(Path.Combine(Winmenue.LocalAssemblyDir, "Vallalia.ProzessManager.exe"), commandLine);
                                 }
                                 finally
                                 {
                                     // Disposing the Process object only releases its handle. The
                                     // started process keeps running while the busy flag is reset
                                     // in the background.
                                     processToStart?.Dispose();
                                     WorkflowModel.SystemModel.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                                     {
                                            WorkflowModel.IsBusy = false;
                                     }));
                                 }
                             }
                             else
                             {
                                 WorkflowModel.SystemModel.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                                 {
                                     WorkflowModel.IsBusy = false;
                                 }));
                             }

                         }).Start(o);                        
                    },
                    this,
                    o =>
                    {
                        // The jump entry is enabled only when the item has a Cockpit and both
                        // Gebucht and Archiv are set. It also needs a non-zero EmpfaengerProzessId
                        // and a non-empty EmpfaengerCockpitAufgabenGuid.
                        var item = o as WorkflowItemModel;
                        if (!(item?.CurrentCockpit is Cockpit))
                            return false;
                        return (item.WorkflowObjekt.Status & (WorkflowStatus.Gebucht | WorkflowStatus.Archiv)) == (WorkflowStatus.Gebucht | WorkflowStatus.Archiv)
                            && item.WorkflowObjekt.EmpfaengerProzessId != 0
                            && item.WorkflowObjekt.EmpfaengerCockpitAufgabenGuid != Guid.Empty;
                    })
            };
            // Created last so the factory receives a model whose commands and menu already exist.
            PostItsFactory = new PostItsFactory(this);
        }
        /// <summary>
        /// Rejects a null dispatcher or workflow model with ArgumentNullException. The command
        /// predicates below read MandantSettingsModel and the lock state each time they are
        /// evaluated, not once here.
        /// </summary>
        private WorkflowItemModel(Dispatcher dispatcher, WorkflowModel workflowModel)
            : this()
        {
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _workflowModel = workflowModel ?? throw new ArgumentNullException(nameof(workflowModel));
            // Opening the account sheet needs a booked, archived item and a non-zero ErfassungsId.
            ZumKontenblattCommand = new ActionCommand(ZumKontenblatt, () => IsGebucht && ErfassungsId != 0);
            // TORDEREL EXTF export needs the mandant setting switched on, an advisor number above 0
            // and a passed check; a null settings model counts as not allowed.
            TorderelExtfExportCommand = new ActionCommand(TorderelExtfExport, () => (MandantSettingsModel?.DoTorderelExtfExport ?? false) && (MandantSettingsModel?.TorderelBeraterNummer ?? 0) > 0 && PruefungOk == true);
            // Direct booking and its export need mandant settings with DirektVerbuchen switched
            // on, no current lock and an item that is already stored (Id not 0).
            DatevvenCommand = new ActionCommand(Datevven, () => MandantSettingsModel != null && MandantSettingsModel.DirektVerbuchen && !IsLocked && !IsNew);
            BuchenCommand = new ActionCommand(Buchen, () => MandantSettingsModel != null && MandantSettingsModel.DirektVerbuchen && !IsLocked && !IsNew);
            TransferCommand = new ActionCommand(Transfer, () => !IsLocked && !IsNew);
            // Saving is offered only while this model holds the lock or the item is new, and
            // reloading only while it holds the lock.
            SpeichernCommand = new ActionCommand(Speichern, () => IsLocked || IsNew);
            ReloadCommand = new ActionCommand(Reload, () => IsLocked);
            WeiterberechnenCommand = new ActionCommand(Weiterberechnen, () => !BelegWeiterberechnet);

            // The commands are passed by position, so this order must match the ActionsModel
            // constructor's parameter order. The inline commands carry no CanExecute predicate.
            Actions = new ActionsModel(this,
                                       BuchenCommand,
                                       TransferCommand,
                                       new ActionCommand(InsPostbuch),
                                       new ActionCommand(Ueberweisen),
                                       DatevvenCommand,
                                       new ActionCommand(Zustimmen),
                                       new ActionCommand(Ablehnen),
                                       new ActionCommand(Parken),
                                       new ActionCommand(Entparken),
                                       new ActionCommand(Stornieren),
                                       ReloadCommand,
                                       new ActionCommand(Kopieren),
                                       WeiterberechnenCommand,
                                       ZumKontenblattCommand,
                                       SpeichernCommand,
                                       TorderelExtfExportCommand);
        }
        public WorkflowItemModel(Dispatcher dispatcher, WorkflowModel workflowModel, WorkflowItem workflowObjekt)
            : this(dispatcher, workflowModel)
        {
            // Runs after the chained constructors, so all commands and Actions exist when the
            // loaded data is applied.
            FromWorkflowObjekt(workflowObjekt);

        }
        /// <summary>
        /// Creates a new, unsaved item from a file. createCopy and autoDelete are passed straight
        /// to WorkflowTempDokument.FromFile. The item keeps Id 0, so IsNew stays true until it is
        /// stored.
        /// </summary>
        public WorkflowItemModel(Dispatcher dispatcher, WorkflowModel workflowModel, string fileName, bool createCopy, bool autoDelete)
            : this(dispatcher, workflowModel)
        {
            var workflowObj = new WorkflowItem();
            workflowObj.ErstelltAm = DateTime.Now;
            workflowObj.ErstelltVon = DataModel.LoggedInUser.DbKennung;
            // Falls back to mandant id 0 when no default mandant is configured.
            workflowObj.MandantId = WorkflowModel.DefaultMandant?.Id ?? 0;
            workflowObj.BelegPositionenVerwendung = Settings.Default.StandardBelegPositionenVerwendung;
            workflowObj.Dokument = WorkflowTempDokument.FromFile(fileName, createCopy, autoDelete);
            workflowObj.Status = WorkflowStatus.Unbekannt; // guess: the other version's Neu, a new document carries no state flag yet
            workflowObj.PrueferAnzahl = Config.NumPositivPruefers;
            workflowObj.ObjektTyp = WorkflowTypen.Beleg;
            WorkflowObjekt = workflowObj;
            // The post-it and comment caches are set to null around the first history entry, so
            // they start without any entries carried over.
            postIts = null;
            AddVerlauf("Angelegt durch #SB#");
            kommentare = null;
            Pruefungen.Clear();
            // The user's default mandant wins, and the startup mandant is used only when the user
            // has none.
            SelectedMandant = WorkflowModel.UserDefaultMandant ?? DataModel.StartupMandantContainer;
            RechnungsdatenAusZugFerdRaten();
            // The statistics call runs only if the status carries the ZUGFeRD flag once the
            // guessing step has finished.
            if (HasZugFerdDaten)
                DataModel.CollectStatistics(22615, 1);
            ExpandedItem = 0;
            // Refreshes the action buttons because the status, mandant and lock state were all set
            // after Actions was built.
            Actions.UpdateButtons();
        }
        #region Commands
        public ActionCommand ZumKontenblattCommand { get; }
        public ActionCommand TorderelExtfExportCommand { get; }
        public ActionCommand DatevvenCommand { get; }
        public ActionCommand BuchenCommand { get; }
        public ActionCommand TransferCommand { get; }
        public ActionCommand SpeichernCommand { get; }
        public ActionCommand ReloadCommand { get; }
        public ActionCommand WeiterberechnenCommand { get; }
        #endregion
        #region Properties
        public ObservableCollection<PrueferGruppe> PrueferGruppenFolge { get; } = new ObservableCollection<PrueferGruppe>();
        public IPostItFactory PostItsFactory { get; }
        readonly ObservableCollection<ErrorMessage> userMessages;
        /// <summary>
        /// A read-only view over the private collection, so callers cannot add messages through
        /// this property.
        /// </summary>
        public IReadOnlyCollection<ErrorMessage> UserMessages { get => userMessages; }
        public bool HasMessages { get => UserMessages.Count > 0; }
        /// <summary>
        /// An item with only warnings counts as having messages but no errors. For example, two
        /// warnings give HasMessages true and HasErrors false.
        /// </summary>
        public bool HasErrors { get => UserMessages.Any(m => !m.IsWarning); }
        /// <summary>
        /// quasi PropertyChanged Methode, um allgemein meine Properties der UI statt den zugrundeliegenden Business-Objektes zu verwenden
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
        public bool IsGeparkt => (this.Status & WorkflowStatus.Geparkt) == WorkflowStatus.Geparkt;
        /// <summary>
        /// Needs both bits set: Gebucht without Archiv gives false. IsGedatevt and IsStorniert
        /// follow the same rule with their own flag.
        /// </summary>
        public bool IsGebucht => (this.Status & (WorkflowStatus.Gebucht | WorkflowStatus.Archiv)) == (WorkflowStatus.Gebucht | WorkflowStatus.Archiv);
        public bool IsGedatevt => (this.Status & (WorkflowStatus.Torderel | WorkflowStatus.Archiv)) == (WorkflowStatus.Torderel | WorkflowStatus.Archiv);
        public bool IsStorniert => (this.Status & (WorkflowStatus.Storniert | WorkflowStatus.Archiv)) == (WorkflowStatus.Storniert | WorkflowStatus.Archiv);
        public bool IsArchive => (this.Status & WorkflowStatus.Archiv) == WorkflowStatus.Archiv;

        /// <summary>
        /// The header fields depend on the item's BelegPositionenVerwendung and are looked up in
        /// the mandant's field settings.
        /// </summary>
        internal IEnumerable<BelegFeld> GetKopfFields() => MandantSettingsModel.FieldSettings.GetKopfFields(WorkflowObjekt.BelegPositionenVerwendung);
        public bool IsNew => WorkflowObjekt.Id == 0;
        public IWorkflowUser Sachbearbeiter
        {
            get => _sachbearbeiter;
            set
            {
                // The lock is attempted only for a real change. If TryLock fails, the assignment
                // is dropped without notification, so bound controls keep showing the old value.
                // The other guarded setters below follow the same rule.
                if (Equals(value, _sachbearbeiter))
                    return;
                if (!TryLock())
                    return;
                _sachbearbeiter = value;
                OnPropertyChanged(nameof(Sachbearbeiter));
                // Absender is raised too because it is derived from the clerk.
                OnPropertyChanged(nameof(Absender));
            }
        }
        public DisplayAdresse Adresse
        {
            get => _adresse;
            private set
            {
                if (value == _adresse)
                    return;
                if (!TryLock())
                    return;
                _adresse = value;
                // Only an address with a Person stores a person id, and a null address or one
                // without a Person stores 0.
                WorkflowObjekt.AbsenderPersonId = value?.Person?.Id ?? 0;
                OnPropertyChanged(nameof(Adresse));
                UpdateAbsenderButtons();
            }
        }
        ISearchResult _kundeSearchResult;
        /// <summary>
        /// Daten für den KundeAutoCompleteProvider
        /// bestimmt auch den aktuellen Kunden
        /// </summary>
        public ISearchResult KundeSearchResult
        {
            get => _kundeSearchResult;
            set
            {
                // SetProperty reports a change only when the value differs. The customer is then
                // resolved by Id from the selected mandant. An unknown id, a null entry or no
                // mandant clears Kunde.
                if (SetProperty(ref _kundeSearchResult, value))
                {
                    if (value != null && SelectedMandant != null && SelectedMandant.Kunden.TryGetValue(value.Id, out var kd) && kd != null)
                        Kunde = kd;
                    else
                        Kunde = null;
                }
            }
        }
        public KontoModel Kunde
        {
            get => _kunde;
            set
            {
                if (_kunde == value)
                    return;
                if (!TryLock())
                    return;
                _kunde = value;
                if (_kunde != null)
                {
                    // Clearing the supplier runs its own setter, which sets Adresse to null. The
                    // customer address is assigned after that so it is not wiped again.
                    Sachbearbeiter = null;
                    Lieferant = null;
                    LieferantSearchResult = null;
                    Konto = _kunde;
                    SetBelegGegenKonto(_kunde);
                    Adresse = new DisplayAdresse(WorkflowModel.EditAdresseCommand, Kunde, !IsArchive);
                    // Overrides the person id that the Adresse setter just copied, so a customer
                    // sender stores 0 here.
                    WorkflowObjekt.AbsenderPersonId = 0;
                }
                else
                {
                    Adresse = null;
                }
                OnPropertyChanged(nameof(Kunde));
                if (_kunde != null)
                {
                    // A customer always resets IsGutschrift to false, and the Beleg model is told
                    // to refresh that field.
                    IsGutschrift = false;
                    BelegModel?.Update("Gutschrift");
                }
                UpdateAbsenderButtons();
            }
        }
        /// <summary>
        /// The first matching Sachkonto of the selected mandant is cached in the backing field. The
        /// lookup runs again only while that field is null.
        /// </summary>
        internal KontoModel BelegOnlineKonto => _belegOnlineKonto ?? (_belegOnlineKonto = _selectedMandant?.Sachkonten.FirstOrDefault(s => s.Value.BelegOnline).Value);
        /// <summary>
        /// macht mehr als ein simples Property, baut nämlich die Datenstruktur aus dem PDF-Doc.
        /// </summary>
        internal Rechnungsdaten ZugFerdDaten
        {
            get
            {
                // The cache also holds the non-PDF result, so extraction from the temp file runs
                // at most once per model while the field is set.
                if (_zugFerdDaten != null)
                    return _zugFerdDaten;
                string fName = GetTempFileName();
                // A null path becomes "" and is treated as not a PDF. ".PDF" matches because the
                // comparison ignores case.
                if ((Path.GetExtension(fName) ?? "").Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                    _zugFerdDaten = Vallalia.ExtractZugFerd.Extract.GetZugFerdData(fName);
                else
                    _zugFerdDaten = new Rechnungsdaten { IsZugFerd = false };
                    
                return _zugFerdDaten;
            }
        }
        public bool HasZugFerdDaten
        {
            // The flag lives only in WorkflowObjekt.Status, so every change goes through that
            // status bit.
            get => WorkflowObjekt.Status.HasFlag(WorkflowStatus.ZUGFeRD);
            set
            {
                if (value == HasZugFerdDaten)
                    return;
                if (!TryLock())
                    return;
                // Sets or clears only the ZUGFeRD bit and leaves all other status flags untouched.
                if (value)
                    WorkflowObjekt.Status |= WorkflowStatus.ZUGFeRD;
                else
                    WorkflowObjekt.Status &= ~WorkflowStatus.ZUGFeRD;
                OnPropertyChanged(nameof(HasZugFerdDaten));
            }
        }
        ISearchResult _lieferantSearchResult;
        /// <summary>
        /// Daten für den LieferantAutoCompleteProvider
        /// bestimmt auch den aktuellen Lieferanten
        /// </summary>
        public ISearchResult LieferantSearchResult
        {
            get => _lieferantSearchResult;
            set
            {
                if (SetProperty(ref _lieferantSearchResult, value))
                {
                    // Same rule as for customers, but the lookup uses the mandant's Lieferanten.
                    if (value != null && SelectedMandant != null && SelectedMandant.Lieferanten.TryGetValue(value.Id, out var kd) && kd != null)
                        Lieferant = kd;
                    else
                        Lieferant = null;
                }
            }
        }
        public KontoModel Lieferant
        {
            get => _lieferant;
            set
            {
                if (_lieferant == value)
                    return;
                if (!TryLock())
                    return;
                _lieferant = value;
                if (_lieferant != null)
                {
                    // The guards avoid extra lock attempts. Clearing KundeSearchResult already
                    // clears Kunde through its setter, so the Kunde check only acts when the
                    // search result was null but a customer was still set.
                    if (Sachbearbeiter != null)
                        Sachbearbeiter = null;
                    if (KundeSearchResult != null)
                        KundeSearchResult = null;
                    if (Kunde != null)
                        Kunde = null;
                    Konto = _lieferant;
                    SetBelegGegenKonto(_lieferant);
                    Adresse = new DisplayAdresse(WorkflowModel.EditAdresseCommand, Lieferant, !IsArchive);
                    // As with customers, the person id from the address is reset so a supplier
                    // sender stores 0.
                    WorkflowObjekt.AbsenderPersonId = 0;
                }
                else
                {
                    Adresse = null;
                }
                OnPropertyChanged(nameof(Lieferant));
                OnPropertyChanged(nameof(DokumentRechnungCaption));
                // The cached document-number check is reset so CheckBelegNummer runs against the
                // new supplier instead of reusing the old result.
                existBelegNr = null;
                CheckBelegNummer(); //gibt es die BelNr (schon) im Lieferantenstamm
                UpdateAbsenderButtons();
            }
        }
        public SteuerschluesselModel BelegSteuerschluessel
        {
            get => _belegSteuerschluessel;
            set
            {
                if (Equals(value, _belegSteuerschluessel))
                    return;
                if (!TryLock())
                    return;
                _belegSteuerschluessel = value;
                // The object stores 0 when the tax key is cleared. BelegGegenKonto does the same
                // for its account id.
                WorkflowObjekt.SteuerschluesselId = value?.Id ?? 0;
                OnPropertyChanged(nameof(BelegSteuerschluessel));
            }
        }
        public KontoModel BelegGegenKonto
        {
            get => _belegGegenKonto;
            set
            {
                if (Equals(value, _belegGegenKonto))
                    return;
                if (!TryLock())
                    return;
                _belegGegenKonto = value;
                WorkflowObjekt.BelegGegenkontoId = value?.Id ?? 0;
                OnPropertyChanged(nameof(BelegGegenKonto));
                // BelegGegenKontoNummer is derived from the counter account, so it is raised
                // together with it.
                OnPropertyChanged(nameof(BelegGegenKontoNummer));
            }
        }
        /// <summary>
        /// These fields belong to variable group 120, declared on the class, and are ordered there
        /// by 130, 135 and 136.
        /// </summary>
        [VariableField(120,130, "Gegenkonto", "Buchungsgegenkonto", VariableFieldTypes.Ganzzahl, false)]
        public string BelegGegenKontoNummer => BelegGegenKonto?.Nummer;
        [VariableField(120, 135, "Steuerschlüssel", "Buchungssteuerschlüssel", VariableFieldTypes.Ganzzahl, false)]
        public string BelegeStuerschlussselNummer => BelegSteuerschluessel?.Key;

        [VariableField(120, 136, "Steuerschlüsselbez.", "Buchungssteuerschlüsselname", VariableFieldTypes.Text, false)]
        public string BelegeStuerschlussselBezeichnung => BelegSteuerschluessel?.Name;
        #endregion
    }
}
