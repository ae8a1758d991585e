using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Vallalia;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Models;
using Vallalia.Rechnungswesen;
using Vallalia.Windows.Input;
using Vallalia.Workflow;
using vallalia.workflow3.ui.Interfaces;
using vallalia.workflow3.ui.Models.Bausteine;
using Vallalia.Common.Ui.Controls;
using vallalia.workflow3.ui.Models.Projekte;
using vallalia.workflow3.ui.Ocr;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// The document's own state that the other partials read: the business object, the window's
    /// models, the client, the sender flags, the messages and the review status.
    /// </summary>
    internal sealed partial class WorkflowItemModel
    {
        #region Ocr

        // The OCR result groups and the command that reads them, over the first commit's fields;
        // nothing in the first commit fills them (its OCR reader, OcrManager, is written nowhere), so
        // they stay null and PreviewControl's OCR load (LoadOcrCommand?.Execute) does nothing.
        public ObservableCollection<OcrGroup> OcrGroups1 => _ocrGroups1;

        public ObservableCollection<OcrGroup> OcrGroups2 => _ocrGroups2;

        public System.Windows.Input.ICommand LoadOcrCommand => _loadOcrCommand;

        #endregion

        #region Models

        public WorkflowItem WorkflowObjekt
        {
            get => workflowObjekt;
            private set
            {
                workflowObjekt = value ?? throw new ArgumentNullException(nameof(value));
                // The voucher entry reads the business object, so it is made with the first one.
                if (_belegModel == null)
                    _belegModel = new BelegSortableModel(this);
                OnPropertyChanged(nameof(WorkflowObjekt));
            }
        }

        public WorkflowModel WorkflowModel => _workflowModel;

        public SystemModel SystemModel => _workflowModel.SystemModel;

        public IDataModel DataModel => SystemModel.DataModel;

        /// <summary>
        /// The settings (number of positive reviewers, cockpit configurations).
        /// </summary>
        internal Ini Config => SystemModel.Ini;

        public BelegSortableModel BelegModel => _belegModel;

        public ActionsModel Actions { get; }

        public List<ContextMenuItem> ContextMenuItems { get; }

        #endregion

        #region Commands

        public ActionCommand<IMasterItem> ProjektClickedCommand { get; }
        public ActionCommand<Cockpit> CockpitClickedCommand { get; }
        public ActionCommand StornierenCommand { get; }
        public ActionCommand ChooseMandantCommand { get; }
        public ActionCommand ResetMandantCommand { get; }
        public ActionCommand<string> ChangeAbsenderCommand { get; }
        public ActionCommand ClearAbsenderCommand { get; }
        public ActionCommand AddKommentarCommand { get; }
        public ActionCommand CreateLieferantCommand { get; }

        #endregion

        public long Id => WorkflowObjekt.Id;

        public string ItemId => WorkflowObjekt.Id.ToString(CultureInfo.InvariantCulture); // guess: the link and the clipboard take the database id

        public DateTime ErstellDatum => WorkflowObjekt.ErstelltAm;

        public DateTime GesichertDatum => WorkflowObjekt.GeaendertAm; // guess: "saved" is the object's last save

        public bool IsLocked => overrideLocked || objectLock != null;

        public int ExpandedItem
        {
            get => _expandedItem;
            set
            {
                if (SetProperty(ref _expandedItem, value))
                    OnPropertyChanged(nameof(HelpTopic));
            }
        }

        #region Mandant

        public MandantContainer SelectedMandant
        {
            get => _selectedMandant;
            set
            {
                if (value == _selectedMandant)
                    return;
                if (!TryLock())
                    return;
                // Accounts, cost centres, tax keys and settings belong to the old client, so they go
                // with it.
                KundeSearchResult = null;
                LieferantSearchResult = null;
                Kunde = null;
                Lieferant = null;
                Konto = null;
                BelegGegenKonto = null;
                BelegSteuerschluessel = null;
                BelegKostenstelle = null;
                BelegKostentraeger = null;
                _selectedMandant = value;
                WorkflowObjekt.MandantId = value?.Id ?? 0;
                _lieferantAutoCompleteProvider = null;
                _kundeAutoCompleteProvider = null;
                _belegOnlineKonto = null;
                _pruefergruppen = null;
                _mandantSettingsModel = null;
                OnPropertyChanged(nameof(SelectedMandant));
                OnPropertyChanged(nameof(MandantNummer));
                OnPropertyChanged(nameof(MandantSettingsModel));
                OnPropertyChanged(nameof(LieferantAutoCompleteProvider));
                OnPropertyChanged(nameof(KundeAutoCompleteProvider));
                OnPropertyChanged(nameof(Pruefergruppen));
                ResetMandantCommand.RaiseCanExecuteChanged();
                CheckMandatories();
            }
        }

        /// <summary>
        /// The field and booking settings of the selected client; null while none is selected.
        /// </summary>
        public MandantSettingsModel MandantSettingsModel =>
            _mandantSettingsModel ?? (_selectedMandant == null ? null : _mandantSettingsModel = DataModel.GetMandantSettings(_selectedMandant.Id));

        #endregion

        #region Absender

        public string AbsenderBezeichnung => Konto?.Name ?? Sachbearbeiter?.NameVorname ?? Adresse?.GetFullName();

        /// <summary>
        /// The sender in the order the sender buttons take: customer, supplier, clerk, address.
        /// </summary>
        public object Absender => (object)Kunde ?? (object)Lieferant ?? (object)Sachbearbeiter ?? Adresse;

        public bool HasKunde
        {
            get => _hasKunde;
            private set => SetProperty(ref _hasKunde, value);
        }

        public bool HasLieferant
        {
            get => _hasLieferant;
            private set => SetProperty(ref _hasLieferant, value);
        }

        public bool HasSachbearbeiter
        {
            get => _hasSachbearbeiter;
            private set => SetProperty(ref _hasSachbearbeiter, value);
        }

        public bool HasAdresse
        {
            get => _hasAdresse;
            private set => SetProperty(ref _hasAdresse, value);
        }

        /// <summary>
        /// A customer or supplier brings the ledger account it is booked to by default.
        /// </summary>
        private void SetBelegGegenKonto(KontoModel partner)
        {
            var sachkonto = (partner?.Konto as Personenkonto)?.CurrentDaten?.Sachkonto;
            if (sachkonto != null && SelectedMandant != null && SelectedMandant.Sachkonten.TryGetValue(sachkonto.Id, out var gegenkonto))
                BelegGegenKonto = gegenkonto;
        }

        #endregion

        public bool IsGutschrift
        {
            get => WorkflowObjekt.BelegGutschrift;
            set
            {
                if (value == IsGutschrift)
                    return;
                if (!TryLock())
                    return;
                WorkflowObjekt.BelegGutschrift = value;
                OnPropertyChanged(nameof(IsGutschrift));
                OnPropertyChanged(nameof(DokumentRechnungCaption));
            }
        }

        /// <summary>
        /// The heading of the voucher box: kind, sender, date and amount.
        /// </summary>
        public string DokumentRechnungCaption // guess: the parts and their order
        {
            get
            {
                var art = IsGutschrift ? "Gutschrift" : "Rechnung";
                var parts = new List<string> { art };
                if (!string.IsNullOrEmpty(AbsenderBezeichnung))
                    parts.Add(AbsenderBezeichnung);
                if (BelegDatum != default)
                    parts.Add(BelegDatum.ToString("d", CultureInfo.CurrentCulture));
                if (BelegBetrag != 0)
                    parts.Add(BelegBetrag.ToString("C", CultureInfo.CurrentCulture));
                return string.Join(" - ", parts);
            }
        }

        #region Kommentare / Verlauf

        public ObservableCollection<IPostIt> Kommentare => kommentare ?? (kommentare = Textzeilen(WorkflowTextzeilenTyp.Kommentar));

        public ObservableCollection<IPostIt> Verlauf => verlauf ?? (verlauf = Textzeilen(WorkflowTextzeilenTyp.Verlauf));

        public ObservableCollection<IPostIt> PostIts => postIts ?? (postIts = Textzeilen(WorkflowTextzeilenTyp.Notiz));

        private ObservableCollection<IPostIt> Textzeilen(WorkflowTextzeilenTyp typ)
        {
            // History lines are the program's record; only comments and notes may be edited.
            var readOnly = typ == WorkflowTextzeilenTyp.Verlauf;
            return new ObservableCollection<IPostIt>(WorkflowObjekt.Textzeilen
                .Where(t => t.TextzeilenTyp == typ && !t.Geloescht)
                .OrderBy(t => t.LaufendeNummer)
                .Select(t => (IPostIt)new Notiz(t, string.IsNullOrEmpty(t.ErstelltVon) ? null : DataModel.GetUser(t.ErstelltVon), () => !IsArchive && TryLock(), readOnly)));
        }

        internal void AddKommentar(string rtf)
        {
            WorkflowObjekt.AddTextzeile(WorkflowTextzeilenTyp.Kommentar, rtf, DataModel.LoggedInUser);
            kommentare = null;
            OnPropertyChanged(nameof(Kommentare));
        }

        #endregion

        #region Messages

        public bool? MandatoriesOk
        {
            get => _mandatoriesOk;
            private set => SetProperty(ref _mandatoriesOk, value);
        }

        /// <summary>
        /// Lists a message once; a message equal to a listed one (same id, position and, where it
        /// makes the message unique, payload) is not added again.
        /// </summary>
        internal void AddError(Guid guid, string payload, string message, bool payloadMakesUnique, bool isWarning = false)
        {
            var error = new ErrorMessage(guid, payload, message, 0, payloadMakesUnique, isWarning);
            if (userMessages.Contains(error))
                return;
            userMessages.Add(error);
            OnMessagesChanged();
        }

        /// <summary>
        /// Removes the messages of the id; with a payload only those that carry it.
        /// </summary>
        internal void RemoveMessage(Guid guid, string payload = null)
        {
            var removed = false;
            for (var i = userMessages.Count - 1; i >= 0; i--)
            {
                if (userMessages[i].Guid == guid && (payload == null || userMessages[i].Payload == payload))
                {
                    userMessages.RemoveAt(i);
                    removed = true;
                }
            }
            if (removed)
                OnMessagesChanged();
        }

        private void OnMessagesChanged()
        {
            OnPropertyChanged(nameof(UserMessages));
            OnPropertyChanged(nameof(HasMessages));
            OnPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// Warns when the supplier already has a voucher with this number. The answer is kept
        /// until the number or the supplier changes.
        /// </summary>
        private void CheckBelegNummer()
        {
            if (existBelegNr == null)
            {
                existBelegNr = Lieferant != null && !string.IsNullOrEmpty(BelegNummer1)
                               && !DataModel.CheckBelegnummer(Lieferant.Id, BelegNummer1);
            }
            RemoveMessage(ExistsBelegNummerErrorId);
            if (existBelegNr == true)
                AddError(ExistsBelegNummerErrorId, BelegNummer1, "Die Belegnummer {0} ist beim Lieferanten bereits vorhanden.", false, true);
        }

        #endregion

        #region Prüfung

        public PruefungCollection Pruefungen => WorkflowObjekt.Pruefungen;

        public bool? PruefungOk => pruefungOk;

        public string PruefStatusDescription { get; private set; }

        /// <summary>
        /// Takes the review state of the business object: true when confirmed, false when
        /// rejected, null while open.
        /// </summary>
        private void UpdatePruefungStatus()
        {
            var status = WorkflowObjekt.GetPruefungStatus(out var explanation);
            pruefungOk = status == WorkflowPruefStatus.Bestätigt ? true : status == WorkflowPruefStatus.Abgelehnt ? false : (bool?)null;
            PruefStatusDescription = explanation;
            OnPropertyChanged(nameof(PruefungOk));
            OnPropertyChanged(nameof(PruefStatusDescription));
            TorderelExtfExportCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// False when a reviewer may not check vouchers of the selected client.
        /// </summary>
        private bool CheckPrueferGruppenMandatRights(out List<IWorkflowUser> ohneRecht)
        {
            ohneRecht = new List<IWorkflowUser>();
            if (SelectedMandant == null || Pruefungen.Count == 0)
                return true;
            var users = Pruefungen.Select(p => p.User).ToList();
            var allowed = DataModel.GetRechnungPrueferForMandant(SelectedMandant.Id, users);
            ohneRecht = users.Where(u => !allowed.Contains(u)).ToList();
            return ohneRecht.Count == 0;
        }

        public IMasterItem CurrentGruppeOrCockpit
        {
            get => currentGruppeOrCockpit;
            set
            {
                if (SetProperty(ref currentGruppeOrCockpit, value))
                    OnPropertyChanged(nameof(PruefgruppeCockpitCaption));
            }
        }

        /// <summary>
        /// The cockpit the reviewers were taken from; null when a group was chosen directly.
        /// </summary>
        public IMasterItem CurrentCockpit => _currentCockpit;

        private IMasterItem CurrentCockpitInt
        {
            set
            {
                if (SetProperty(ref _currentCockpit, value, nameof(CurrentCockpit)))
                    OnPropertyChanged(nameof(PruefgruppeCockpitCaption));
            }
        }

        public ITreeNode CurrentProcessItem
        {
            get => _currentProcessItem;
            set => SetProperty(ref _currentProcessItem, value);
        }

        public string PruefgruppeCockpitCaption => CurrentCockpit?.Name ?? PrueferGruppe?.Name;

        /// <summary>
        /// The chain of groups the document passes: the start group of its group, then the
        /// follow-up groups.
        /// </summary>
        private void FillPrueferGruppenFolge()
        {
            PrueferGruppenFolge.Clear();
            var gruppe = PrueferGruppe;
            if (gruppe != null)
            {
                var start = gruppe.StartPrueferGruppe ?? gruppe;
                PrueferGruppenFolge.Add(start);
                foreach (var folge in start.GetFolgeGruppen())
                {
                    if (!PrueferGruppenFolge.Contains(folge))
                        PrueferGruppenFolge.Add(folge);
                }
            }
            OnPropertyChanged(nameof(HidePrueferGruppenFolge));
        }

        private void CockpitClicked(Cockpit cockpit)
        {
            if (cockpit == null || IsArchive || !TryLock())
                return;
            // A cockpit chooses its group by the amount; the choice is made again for this cockpit.
            _lastCockpitPrueferGruppenId = -1;
            LoadPrueferFromCockpit(cockpit);
            CurrentCockpitInt = cockpit;
            CurrentGruppeOrCockpit = cockpit;
        }

        private void PruefergruppeClicked(IMasterItem item)
        {
            if (IsArchive || !TryLock())
                return;
            if (item is Cockpit cockpit)
                CockpitClicked(cockpit);
            else
                PrueferGruppe = item as PrueferGruppe;
        }

        #endregion

        /// <summary>
        /// Takes a business object (new or reloaded) and builds the view state from it.
        /// </summary>
        private void FromWorkflowObjekt(WorkflowItem item, bool reload = false)
        {
            WorkflowObjekt = item;
            postIts = null;
            kommentare = null;
            verlauf = null;
            existBelegNr = null;
            _mandantSettingsModel = null;
            _lieferantAutoCompleteProvider = null;
            _kundeAutoCompleteProvider = null;
            _belegOnlineKonto = null;
            _pruefergruppen = null;
            _selectedMandant = item.MandantId == 0 ? null : DataModel.GetMandant(item.MandantId, true);
            _kunde = null;
            _lieferant = null;
            _konto = null;
            _sachbearbeiter = null;
            _adresse = null;
            if (_selectedMandant != null)
            {
                if (_selectedMandant.Kunden.TryGetValue(item.AbsenderKontoId, out var kunde))
                    _kunde = kunde;
                else if (_selectedMandant.Lieferanten.TryGetValue(item.AbsenderKontoId, out var lieferant))
                    _lieferant = lieferant;
                _konto = _kunde ?? _lieferant ?? (_selectedMandant.Sachkonten.TryGetValue(item.AbsenderKontoId, out var sachkonto) ? sachkonto : null);
                _belegGegenKonto = _selectedMandant.Sachkonten.TryGetValue(item.BelegGegenkontoId, out var gk) ? gk : null;
                _belegKostenstelle = item.BelegKostenstelleId == 0 ? null : _selectedMandant.GetKostenstelleById(item.BelegKostenstelleId);
                _belegKostentraeger = item.BelegKostentraegerId == 0 ? null : _selectedMandant.GetKostentraegerById(item.BelegKostentraegerId);
                _belegSteuerschluessel = item.SteuerschluesselId == 0 ? null : DataModel.GetSteuerschluessel(_selectedMandant.KontenplanId, item.SteuerschluesselId);
            }
            if (item.AbsenderSachbearbeiterId != 0)
                _sachbearbeiter = DataModel.GetUser(item.AbsenderSachbearbeiterId, false);
            if (_konto != null && (_kunde != null || _lieferant != null))
                _adresse = new DisplayAdresse(WorkflowModel.EditAdresseCommand, _konto, !IsArchive);
            else if (item.AbsenderPerson != null)
                _adresse = new DisplayAdresse(WorkflowModel.EditAdresseCommand, item.AbsenderPerson, !IsArchive);
            currentGruppeOrCockpit = item.PrueferGruppe;
            _currentCockpit = null;
            UpdateAbsenderButtons();
            FillPrueferGruppenFolge();
            UpdatePruefungStatus();
            Init(reload);
            Actions.UpdateButtons();
        }
    }
}
