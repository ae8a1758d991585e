/*
 * Exposes an invoice workflow item's document fields, reviewer setup and UI state as bindable
 * properties, most of them stored on WorkflowObjekt. Most setters follow one pattern: return if
 * the value is unchanged, return if TryLock fails, write the value through to WorkflowObjekt, then
 * raise PropertyChanged for the property and any values derived from it. Setting PrueferGruppe
 * rebuilds the Pruefungen list, drawing optional reviewers at random when the group asks for it,
 * and clears the receiver data. OnPropertyChanged sends every notification to the UI dispatcher.
 * Init chooses the expanded section from WorkflowMode, and EvalBricks joins text bricks into one
 * string.
 */
using Vallalia;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using DrariRia.UI;
using DrariRia.UI.Providers;
using Vallalia.Workflow;
using Vallalia.Common.OsTools.Io;
using vallalia.workflow3.ui.Dialogs;
using vallalia.workflow3.ui.Models.Bausteine;
using vallalia.workflow3.ui.Models.Projekte;
using vallalia.workflow3.ui.Ocr;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace vallalia.workflow3.ui.Models
{
    internal sealed partial class WorkflowItemModel : PropertyChangedNotifierObject,
        IPruefersDisplayModel, IComparable<WorkflowItemModel>, IDisposable, IIncrementLocked, IHasHelp
    {

        #region Properties

        #region Beleg

        #region Betrag
        /// <summary>
        /// Changing the amount also changes whether the limit is exceeded and the caption text. It
        /// then reloads reviewers through LoadPrueferFromCockpit, passing CurrentCockpit only if it
        /// is a Cockpit and null otherwise.
        /// </summary>
        [VariableField(120, 121, "Betrag", "Der Rechnungsbetrag", VariableFieldTypes.Waehrung)]
        public decimal BelegBetrag
        {
            get => WorkflowObjekt.BelegBetrag;
            set
            {
                // The equality check comes before TryLock, so writing back an unchanged value
                // neither takes the lock nor raises notifications.
                if (value == BelegBetrag) return;
                // If the lock can't be taken, the new value is dropped without any message and
                // WorkflowObjekt keeps the old amount.
                if (!TryLock()) return;
                WorkflowObjekt.BelegBetrag = value;
                OnPropertyChanged(nameof(BelegBetrag));
                OnPropertyChanged(nameof(IsGrenzBetragUeberschritten));
                OnPropertyChanged(nameof(DokumentRechnungCaption));
                LoadPrueferFromCockpit(CurrentCockpit as Cockpit);
               
            }
        }
        #endregion

        #region Skonto1
        [VariableField(120, 131, "Skonto 1", "Skonto wie auf der Rechnung ausgewiesen", VariableFieldTypes.Waehrung)]
        public decimal BelegSkonto1
        {
            get => WorkflowObjekt.BelegSkonto1;
            set
            {
                if (value == BelegSkonto1) return;
                if (!TryLock())
                    return;
                WorkflowObjekt.BelegSkonto1 = value;
                OnPropertyChanged(nameof(BelegSkonto1));
            }
        }
        #endregion

        #region Skonto2
        [VariableField(120, 132, "Skonto 2", "Ein weiteres, freies Skontofeld", VariableFieldTypes.Waehrung)]
        public decimal BelegSkonto2
        {
            get => WorkflowObjekt.BelegSkonto2;
            set
            {
                if (value == BelegSkonto2) return;
                if (!TryLock()) return;
                WorkflowObjekt.BelegSkonto2 = value;
                OnPropertyChanged(nameof(BelegSkonto2));
            }
        }
        #endregion

        #region Nummern
        [VariableField(120, 127, "Belegnummer 1", "Rechnungs / Gutschrift etc. Nummer", VariableFieldTypes.Text)]
        public string BelegNummer1
        {
            get => WorkflowObjekt.BelegNummer1;
            set
            {
                if (value == BelegNummer1) return;
                if (!TryLock()) return;
                WorkflowObjekt.BelegNummer1 = value;
                OnPropertyChanged(nameof(BelegNummer1));
                // existBelegNr is reset to null before CheckBelegNummer runs, so the check starts
                // from a cleared state for the new number.
                existBelegNr = null;
                CheckBelegNummer();
            }
        }

        [VariableField(120, 128, "Belegnummer 2", "Rechnungs / Gutschrift etc. Nummer", VariableFieldTypes.Text)]
        public string BelegNummer2
        {
            get => WorkflowObjekt.BelegNummer2;
            set
            {
                if (value == BelegNummer2) return;
                if (!TryLock()) return;
                WorkflowObjekt.BelegNummer2 = value;
                OnPropertyChanged(nameof(BelegNummer2));
            }
        }
        #endregion

        #region Datum
        [VariableField(120, 122, "Rechnungsdatum", "Das Rechnungsdatum", VariableFieldTypes.Datum)]
        public DateTime BelegDatum
        {
            get => WorkflowObjekt.BelegDatum;
            set
            {
                // DateTime.Equals compares ticks, so only a change of date or time counts as a
                // change.
                if (value.Equals(BelegDatum)) return;
                if (!TryLock()) return;
                WorkflowObjekt.BelegDatum = value;
                OnPropertyChanged(nameof(BelegDatum));
                OnPropertyChanged(nameof(DokumentRechnungCaption));
                
            }
        }
        #endregion

        #region Frist
        [VariableField(120, 123, "Fälligkeitsdatum", "Datum, bis wann spätestens die Rechnung bezahlt sein muss",
            VariableFieldTypes.Datum)]
        public DateTime BelegFrist
        {
            get => WorkflowObjekt.BelegFrist;
            set
            {
                if (value.Equals(BelegFrist)) return;
                if (!TryLock()) return;
                WorkflowObjekt.BelegFrist = value;
                OnPropertyChanged(nameof(BelegFrist));
                OnPropertyChanged(nameof(DokumentRechnungCaption));
            }
        }
        #endregion

        #region Konto
        private KontoModel _konto;

        /// <summary>
        /// Only the account's Id goes into WorkflowObjekt (0 when cleared to null), while the model
        /// object itself stays in _konto. Absender, AbsenderBezeichnung and the caption depend on
        /// it and are notified with it.
        /// </summary>
        public KontoModel Konto
        {
            get => _konto;
            set
            {
                // This compares references, not values: assigning a different KontoModel instance
                // with the same Id still counts as a change.
                if (ReferenceEquals(_konto, value)) return;
                if (!TryLock()) return;
                _konto = value;
                WorkflowObjekt.AbsenderKontoId = value?.Id ?? 0;
                OnPropertyChanged(nameof(Konto));
                OnPropertyChanged(nameof(Absender));
                OnPropertyChanged(nameof(AbsenderBezeichnung));
                OnPropertyChanged(nameof(DokumentRechnungCaption));
            }
        }
        /// <summary>
        /// Null while no account is selected.
        /// </summary>
        [VariableField(120, 129, "Konto", "Buchungskonto", VariableFieldTypes.Ganzzahl)]
        public string KontoNummer => Konto?.Nummer;
        #endregion

        #region ErfassungsText
        [VariableField(120, 126, "Erfassungstext", "Text wie vom Erfasser erfasst oder einer Verändererin verändert",
            VariableFieldTypes.Text)]
        public string BelegText
        {
            get => WorkflowObjekt.BelegText;
            set
            {
                if (value == BelegText) return;
                // Archived items reject text edits before any lock is tried, unlike the other
                // Beleg fields, which only depend on TryLock.
                if (IsArchive) return;
                if (!TryLock()) return;
                WorkflowObjekt.BelegText = value;
                OnPropertyChanged(nameof(BelegText));
            }
        }
        #endregion

        #region BelegKostenstelle
        private Kostenstelle _belegKostenstelle;

        /// <summary>
        /// The whole Kostenstelle object is handed to WorkflowObjekt here. The cost bearer below
        /// stores only its Id.
        /// </summary>
        public Kostenstelle BelegKostenstelle
        {
            get => _belegKostenstelle;
            set
            {
                if (Equals(value, _belegKostenstelle)) return;
                if (!TryLock()) return;
                _belegKostenstelle = value;
                WorkflowObjekt.BelegKostenstelle = value;
                OnPropertyChanged(nameof(BelegKostenstelle));
            }
        }
        [VariableField(120, 124, "Kostenstelle", "Nummer der ausgewählten Kostenstelle", VariableFieldTypes.Ganzzahl)]
        public string BelegKostenstelleName => BelegKostenstelle?.Bezeichnung;
        #endregion

        #region Kostenträger
        private Kostenstelle _belegKostentraeger;

        public Kostenstelle BelegKostentraeger
        {
            get => _belegKostentraeger;
            set
            {
                if (Equals(value, _belegKostentraeger)) return;
                if (!TryLock()) return;
                _belegKostentraeger = value;
                // A null cost bearer is stored as Id 0.
                WorkflowObjekt.BelegKostentraegerId = value?.Id ?? 0;
                OnPropertyChanged(nameof(BelegKostentraeger));
            }
        }
        [VariableField(120, 125, "Kostenträger", "Nummer des ausgewählten Kostenträgers", VariableFieldTypes.Ganzzahl)]
        public string BelegKostentraegerName => BelegKostentraeger?.Bezeichnung;

        #endregion
       
        #region Weiterberechnen
        [VariableField(120, 133, "Weiterberechnung", "Soll diese Rechnung selbst wieder weiterberechnet werden?",
            VariableFieldTypes.Boolesch)]
        public bool BelegWeiterberechnen
        {
            get => WorkflowObjekt.BelegWeiterberechnen;
            set
            {
                if (value == BelegWeiterberechnen) return;
                if (!TryLock()) return;
                WorkflowObjekt.BelegWeiterberechnen = value;
                OnPropertyChanged(nameof(BelegWeiterberechnen));
            }
        }

        /// <summary>
        /// Has no VariableField attribute. A change refreshes WeiterberechnenCommand so its enabled
        /// state follows this flag.
        /// </summary>
        public bool BelegWeiterberechnet
        {
            get => WorkflowObjekt.BelegWeiterberechnet;
            set
            {
                if (value == BelegWeiterberechnet) return;
                if (!TryLock())
                    return;
                WorkflowObjekt.BelegWeiterberechnet = value;
                OnPropertyChanged(nameof(BelegWeiterberechnet));
                WeiterberechnenCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #endregion

        #region Workflow-specific

        /// <summary>
        /// Read-only here. The PrueferGruppe setter writes the count directly to WorkflowObjekt and
        /// then raises the notification for it.
        /// </summary>
        public int PrueferAnzahl
        {
            get => WorkflowObjekt.PrueferAnzahl;
        }

        /// <summary>
        /// Besides the status itself, a change notifies WorkflowMode and IsArchive, re-queries the
        /// CanExecute of six commands and refreshes the action buttons.
        /// </summary>
        public WorkflowStatus Status
        {
            get => WorkflowObjekt.Status;
            set
            {
                if (value == Status)
                    return;
                if (!TryLock())
                    return;
                WorkflowObjekt.Status = value;
                OnPropertyChanged(nameof(Status));
                OnPropertyChanged(nameof(WorkflowMode));
                OnPropertyChanged(nameof(IsArchive));
                AddKommentarCommand.RaiseCanExecuteChanged();
                ResetMandantCommand.RaiseCanExecuteChanged();
                ChooseMandantCommand.RaiseCanExecuteChanged();
                ChangeAbsenderCommand.RaiseCanExecuteChanged();
                CreateLieferantCommand.RaiseCanExecuteChanged();
                ZumKontenblattCommand.RaiseCanExecuteChanged();
                Actions.UpdateButtons();
            }
        }

        /// <summary>
        /// Flags are checked in fixed priority order: Erfasst, then Bearbeitet, then Fertig, then
        /// Archiv. A status carrying both Erfasst and Fertig yields Erfasst. Archiv uses a
        /// full-mask comparison, so every bit of that value must be set. Anything else yields None.
        /// </summary>
        public WorkflowMode WorkflowMode
        {
            get
            {
                if (Status.HasFlag(WorkflowStatus.Erfasst))
                    return WorkflowMode.Erfasst;
                if (Status.HasFlag(WorkflowStatus.Bearbeitet))
                    return WorkflowMode.Bearbeitet;
                if (Status.HasFlag(WorkflowStatus.Fertig))
                    return WorkflowMode.Fertig;
                return (Status & WorkflowStatus.Archiv) == WorkflowStatus.Archiv ? WorkflowMode.Archiv : WorkflowMode.None;
            }
        }

        /// <summary>
        /// Unlike most setters, this one takes no lock and raises no PropertyChanged; it only
        /// re-queries ZumKontenblattCommand.
        /// </summary>
        public long ErfassungsId
        {
            get => WorkflowObjekt.ErfassungsId;
            set
            {
                if (value == ErfassungsId) return;
                WorkflowObjekt.ErfassungsId = value;
                ZumKontenblattCommand.RaiseCanExecuteChanged();
            }
        }

        public long EmpfaengerProzessId
        {
            get => WorkflowObjekt.EmpfaengerProzessId;
            set
            {
                if (value == EmpfaengerProzessId)
                    return;
                if (!TryLock())
                    return;
                WorkflowObjekt.EmpfaengerProzessId = value;
                OnPropertyChanged(nameof(EmpfaengerProzessId));
            }
        }

        /// <summary>
        /// The group sequence is hidden when it has fewer than two entries.
        /// </summary>
        public bool HidePrueferGruppenFolge => PrueferGruppenFolge.Count < 2;

        /// <summary>
        /// The setter is private. Assigning a group throws away all existing Pruefungen and builds
        /// new ones from the group's Pruefer list.
        /// </summary>
        public PrueferGruppe PrueferGruppe
        {
            get => WorkflowObjekt.PrueferGruppe;
            private set
            {
                if (Equals(value, PrueferGruppe))
                    return;
                if (!TryLock())
                    return;
                WorkflowObjekt.PrueferGruppe = value;
                OnPropertyChanged(nameof(PrueferGruppe));
                OnPropertyChanged(nameof(IsGewuerfelt));
                OnPropertyChanged(nameof(PruefgruppeCockpitCaption));

                // A history entry is written only if at least one existing review has a
                // non-default status. The list is cleared either way.
                if (Pruefungen.Any(p => p.PruefStatus != default))
                    AddVerlauf("Durch Ändern der Prüfergruppe werden die bisherigen Prüfungen zurückgesetzt.");
                Pruefungen.Clear();

                if (value == null)
                {
                    // With no group, the required count falls back to Config.NumPositivPruefers,
                    // the review list stays empty, and the receiver fields are left as they are.
                    WorkflowObjekt.PrueferAnzahl = Config.NumPositivPruefers;
                }
                else
                {
                    // The count is never below NumPositivPruefers. A group that isn't a
                    // WorkflowPrueferGruppe contributes 0, so the configured minimum applies.
                    WorkflowObjekt.PrueferAnzahl = Math.Max(Config.NumPositivPruefers, (value as WorkflowPrueferGruppe)?.Anzahl ?? 0);

                    List<PruefungModel> pruefer;

                    // In random mode every mandatory reviewer is kept and optional ones are drawn
                    // to fill the remaining slots.
                    if ((value as WorkflowPrueferGruppe)?.WahlprueferWuerfeln ?? false)
                    {
                        pruefer = value.Pruefer.Where(x => x.PflichtPruefer).Select(x => new PruefungModel(x.User, true)).ToList();
                        var wahlpruefer = value.Pruefer.Where(x => !x.PflichtPruefer).ToList();

                        // Example: PrueferAnzahl 3, one mandatory and four optional reviewers
                        // gives min(3-1, 4) = 2 draws. If mandatory reviewers already fill or
                        // exceed the count, the result is 0 or negative and the loop doesn't run.
                        var anzahl = Math.Min(WorkflowObjekt.PrueferAnzahl - pruefer.Count, wahlpruefer.Count);

                        var rand = new Random();
                        for (var i = 0; i < anzahl; i++)
                        {
                            // Each drawn candidate is removed from wahlpruefer, so nobody is
                            // picked twice and idx stays in range as the list shrinks.
                            var idx = rand.Next(wahlpruefer.Count);
                            var p = wahlpruefer[idx];
                            wahlpruefer.RemoveAt(idx);
                            pruefer.Add(new PruefungModel(p.User, false));
                        }
                    }
                    else
                    {
                        pruefer = value.Pruefer.Select(x => new PruefungModel(x.User, x.PflichtPruefer)).ToList();
                    }

                    // Sorted by the comparer named for status, mandatory flag, type and number
                    // before being added, so the list order doesn't depend on the random draw.
                    pruefer.Sort(PruefungModelComparer.StatusPflichtTypNummer);

                    Pruefungen.AddRange(pruefer);
                    
                    //Clear out receiver data
                    EmpfaengerProzessId = 0L;
                    // These receiver setters each call TryLock themselves, so each reset is
                    // subject to the lock.
                    EmpfaengerCockpitProzessGuid = Guid.Empty;
                    EmpfaengerCockpitAufgabenGuid = Guid.Empty;
                    // The group becomes the current target, and any previously chosen cockpit and
                    // process item are cleared.
                    CurrentGruppeOrCockpit = value;
                    CurrentCockpitInt = null;
                    CurrentProcessItem = null;
                    CheckMandatories();
                }
                // Raised here because the count was written straight to WorkflowObjekt, bypassing
                // any setter.
                OnPropertyChanged(nameof(PrueferAnzahl));
                Actions.UpdateButtons();
                
                // The group sequence is rebuilt before the mandatory-field check and the review
                // status update run on the new reviewers.
                FillPrueferGruppenFolge();
                CheckMandatories();
                UpdatePruefungStatus();

            }
        }

        /// <summary>
        /// Replaces the current group with the instance of the same Id from the given dictionary,
        /// for example a freshly loaded one. It writes straight to WorkflowObjekt between BeginInit
        /// and EndInit, so the private setter's reset of Pruefungen and its TryLock are skipped.
        /// Nothing happens if no group is set or the Id isn't in the dictionary.
        /// </summary>
        internal void UpdatePruefergruppe(Dictionary<long, PrueferGruppe> gruppen)
        {
            if (PrueferGruppe == null)
                return;

            if (gruppen.TryGetValue(PrueferGruppe.Id, out var pruefergruppe))
            {
                WorkflowObjekt.BeginInit();
                WorkflowObjekt.PrueferGruppe = pruefergruppe;
                WorkflowObjekt.EndInit();
                CurrentGruppeOrCockpit = pruefergruppe;
                OnPropertyChanged(nameof(PrueferGruppe));
            }
        }

        [VariableField(100, 102, "Prüfergruppe", "Benannte Prüfergruppen", VariableFieldTypes.Text)]
        public string PrueferGruppeName => PrueferGruppe?.Name;


        public Guid EmpfaengerCockpitAufgabenGuid
        {
            get => WorkflowObjekt.EmpfaengerCockpitAufgabenGuid;
            set
            {
                if (value.Equals(EmpfaengerCockpitAufgabenGuid)) return;
                if (!TryLock())
                    return;
                WorkflowObjekt.EmpfaengerCockpitAufgabenGuid = value;
                OnPropertyChanged(nameof(EmpfaengerCockpitAufgabenGuid));
            }
        }

        public Guid EmpfaengerCockpitProzessGuid
        {
            get => WorkflowObjekt.EmpfaengerCockpitProzessGuid;
            set
            {
                if (value.Equals(EmpfaengerCockpitProzessGuid)) return;
                if (!TryLock())
                    return;
                WorkflowObjekt.EmpfaengerCockpitProzessGuid = value;
                OnPropertyChanged(nameof(EmpfaengerCockpitProzessGuid));
            }
        }

        [VariableField(100, 109, "Mandant Nummer", "Die Nummer des gewählten Mandanten", VariableFieldTypes.Ganzzahl)]
        public long MandantNummer => SelectedMandant?.Nummer ?? 0;

        /// <summary>
        /// True only for a WorkflowPrueferGruppe whose WahlprueferWuerfeln flag is set.
        /// </summary>
        public bool IsGewuerfelt => (PrueferGruppe as WorkflowPrueferGruppe)?.WahlprueferWuerfeln == true;

        /// <summary>
        /// The comparison uses the absolute amount and includes the limit itself. With Grenzbetrag
        /// 1000, an amount of -1000 counts as exceeded.
        /// </summary>
        public bool IsGrenzBetragUeberschritten => Grenzbetrag <= Math.Abs(BelegBetrag);

        #endregion

        private bool _hasPruefError;

        public bool HasPruefError
        {
            get { return _hasPruefError; }
            set
            {
                if (value == _hasPruefError)
                    return;
                _hasPruefError = value;
                OnPropertyChanged(nameof(HasPruefError));
            }
        }

        #region AutoComplete Provider
        private KontoAutoCompleteProvider _lieferantAutoCompleteProvider;

        /// <summary>
        /// Null until a mandant is selected. After that, one provider is created for the mandant's
        /// current fiscal year and returned on every later read. It searches creditors only, leaves
        /// out the mandant's general ledger accounts, and allows an empty result.
        /// </summary>
        public KontoAutoCompleteProvider LieferantAutoCompleteProvider
        {
            get
            {
                if (_selectedMandant == null)
                    return null;
                return _lieferantAutoCompleteProvider ??
                       (_lieferantAutoCompleteProvider =
                           new KontoAutoCompleteProvider(_selectedMandant.AktuellesFibuWirtschaftsjahr)
                           {
                               ExcludeSachkontenMandant = true,
                               IncludeKreditoren = true,
                               IncludeDebitoren = false,
                               AllowEmptyResult = true
                           });
            }
        }
        #region AutoComplete Provider
        private KontoAutoCompleteProvider _kundeAutoCompleteProvider;

        /// <summary>
        /// Same caching as the supplier provider, but searches debtors instead of creditors.
        /// </summary>
        public KontoAutoCompleteProvider KundeAutoCompleteProvider
        {
            get
            {
                if (_selectedMandant == null)
                    return null;
                return _kundeAutoCompleteProvider ??
                       (_kundeAutoCompleteProvider =
                           new KontoAutoCompleteProvider(_selectedMandant.AktuellesFibuWirtschaftsjahr)
                           {
                               ExcludeSachkontenMandant = true,
                               IncludeKreditoren = false,
                               IncludeDebitoren = true,
                               AllowEmptyResult = true
                           });
            }
        }
        #endregion


        #endregion AutoComplete Provider

        private bool _isReadingOcr;

        public bool IsReadingOcr
        {
            get { return _isReadingOcr; }
            set
            {
                if (value == _isReadingOcr)
                    return;
                _isReadingOcr = value;
                OnPropertyChanged(nameof(IsReadingOcr));
            }
        }

        /// <summary>
        /// Compares the item's creator with the database identifier of the logged-in user.
        /// </summary>
        public bool IsMine => WorkflowObjekt.ErstelltVon == DataModel.LoggedInUser.DbKennung;

        #endregion Properties

        /// <summary>
        /// Read from Config.Cockpits on first use and cached after that.
        /// </summary>
        private IEnumerable<ProzessDataModel> CockpitConfigs => _cockpitConfigs ?? (_cockpitConfigs = Config.Cockpits);

        public string PdfPassword
        {
            get => _pdfPassword;
            set
            {
                if (value == _pdfPassword)
                    return;
                _pdfPassword = value;
                OnPropertyChanged(nameof(PdfPassword));
            }
        }

        /// <summary>
        /// Built on first read from the mandant selected at that moment (Id 0 if none) and cached
        /// after that.
        /// </summary>
        public ObservableCollection<IMasterItem> Pruefergruppen => _pruefergruppen ?? (_pruefergruppen =
                                                                       WorkflowModel.GetCockpitsAndMandantPruefergruppen(
                                                                           SelectedMandant?.Id ?? 0));

        /// <summary>
        /// Gibt an, ob derzeit nur von einem einzigen Mandanten Belege abgelegt werden dürfen, z.B. wenn die Lizenzart 
        /// SingleAccount ist
        /// </summary>
        public bool IsSingleMandant => DataModel.IsSingleMandant;

        public bool IsPflichtFeld(BelegFeld feld) => MandantSettingsModel.FieldSettings.IsPflicht(feld);
        /// <summary>
        /// Whether a field counts as a position field also depends on how this document uses
        /// positions (BelegPositionenVerwendung).
        /// </summary>
        public bool IsPositionField(BelegFeld feld) => MandantSettingsModel.FieldSettings.IsPositionField(feld, WorkflowObjekt.BelegPositionenVerwendung);


        /// <summary>
        /// Items sort ascending by creation date.
        /// </summary>
        public int CompareTo(WorkflowItemModel other) => ErstellDatum.CompareTo(other.ErstellDatum);

        #region IDisposable

        /// <summary>
        /// Releases the item lock and unregisters the temp file. Setting the name to null means a
        /// second Dispose skips the file removal, though Unlock is still called.
        /// </summary>
        public void Dispose()
        {
            Unlock();
            if (!string.IsNullOrEmpty(_tempFileName))
            {
                TempFileManager.Instance.Remove(_tempFileName);
            }

            _tempFileName = null;
        }

        #endregion

        #region UIHelp

        /// <summary>
        /// The topic depends on the open section, for example ExpandedItem 2 gives
        /// "WorkflowDokument2".
        /// </summary>
        public string HelpTopic => $"WorkflowDokument{ExpandedItem}";

        #endregion

        /// <summary>
        /// Notifications raised on a worker thread are sent synchronously to the UI dispatcher at
        /// Send priority, so bindings are updated before the call returns.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (SystemModel.Dispatcher.CheckAccess())
            {
                base.OnPropertyChanged(e);
            }
            else
            {
                SystemModel.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() => base.OnPropertyChanged(e)));
            }

            // Every property change re-evaluates whether the cancel (Stornieren) context menu item
            // is enabled, as long as that menu item exists.
            if (stornierenContextMenuItem != null)
            {
                SystemModel.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() => stornierenContextMenuItem.IsEnabled = Actions.HasStornieren && StornierenCommand.CanExecute()));
            }
        }

        private void CreateNewLieferant()
        {
            // The dialog is modal and owned by the application's main window.
            Window dlg = new LieferantAnlageDialog(WorkflowModel, WorkflowModel.OptionsModel, this) { Title = "Neuen Lieferanten anlegen", Owner = Application.Current.MainWindow };
            dlg.ShowDialog();
        }

        private void Init(bool reload = false)
        {
            // overrideLocked is set only when this item isn't locked. The finally block resets it
            // to false even if Init throws.
            if (!IsLocked)
            {
                overrideLocked = true;
            }

            try
            {
                CheckMandatories();
                if (reload)
                    OnPropertyChanged("");
                // On reload, a change notification is raised first and then BelegModel is updated
                // in reload mode.
                BelegModel.Update(reload);
                // ExpandedItem is chosen from the mode. Erfasst without an account opens section
                // 0. Erfasst with no messages, or with only the reviewer-count or limit messages,
                // opens section 1 (All is true on an empty list). Other Erfasst cases open section
                // 2. None leaves ExpandedItem unchanged.
                switch (WorkflowMode)
                {
                    case WorkflowMode.Erfasst:
                        if ((Konto == null))
                            ExpandedItem = 0;
                        else if (UserMessages.All(e => e.Guid == AnzahlPrueferZuKleinErrorId || e.Guid == BelegSortableModel.GrenzbetragUeberschrittenMeldungId))
                            ExpandedItem = 1;
                        else
                            ExpandedItem = 2;
                        break;
                    case WorkflowMode.Bearbeitet:
                        ExpandedItem = 2;
                        break;
                    case WorkflowMode.Fertig:
                        ExpandedItem = 3;
                        break;
                    case WorkflowMode.Archiv:
                        ExpandedItem = 2;
                        break;
                }
            }
            finally
            {
                overrideLocked = false;
            }
        }

        public void SetExternalValue(IOcrValue ocrValue, int ocrMode)
        {
            // Only mode 1 is handled and forwarded to BelegModel. Any other mode is ignored.
            switch (ocrMode)
            {
                case 1:
                    BelegModel?.SetExternalValue(ocrValue);
                    break;
            }
        }

        /// <summary>
        /// Appends each brick's text in order. The result is false with a null result only when the
        /// user cancels an input. errors may be null, in which case the cancel reason is not
        /// recorded.
        /// </summary>
        public bool EvalBricks(IEnumerable<ITextbaustein> bricks, ref List<string> errors, out string result, Func<Models.Bausteine.ITextbaustein, Window, string> input = null)
        {
            var sb = new StringBuilder();
            foreach (var brick in bricks)
            {
                switch (brick.BrickOrigin)
                {
                    case BrickOrigin.Constant:
                        if (brick is ConstantTemplate brickValue)
                        {
                            // The stored value is used when the value is editable or the name is
                            // not. Only a brick with a fixed value and an editable name asks for
                            // user input.
                            if (brickValue.CanEditValue || !brickValue.CanEditName)
                                sb.Append(brickValue.Value);
                            else
                            {
                                // Without an input callback, a placeholder is inserted instead of
                                // asking, as in a preview.
                                if (input == null)
                                    sb.Append("<Nutzereingabe>");
                                else
                                {

                                    var content = input(brick, WorkflowModel.ParentWindow);
                                    // Null from the callback means the user cancelled, and the
                                    // text built so far is discarded. An empty string is accepted
                                    // and appended.
                                    if (content == null)
                                    {
                                        errors?.Add("Eingabe abgebrochen durch Anwender");
                                        result = null;
                                        return false;
                                    }
                                    sb.Append(content);
                                }
                            }
                        }
                            
                        // A Constant brick that isn't a ConstantTemplate adds nothing.
                        break;
                    case BrickOrigin.Document:
                        sb.Append(GetDocumentValue(brick));
                        break;
                    case BrickOrigin.Workflow:
                        sb.Append(WorkflowModel.EvalBrick(brick));
                        break;
                    // Structure bricks add no text.
                    case BrickOrigin.Structure:
                        break;
                    default:
                        // Any origin not listed above throws.
                        throw new ArgumentOutOfRangeException();
                }
            }

            result = sb.ToString();
            return true;
        }


    }
}
