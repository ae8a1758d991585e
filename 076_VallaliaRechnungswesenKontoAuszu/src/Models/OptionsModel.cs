/*
 * Backs a bindable options screen for the account statement manager. Each property reads and
 * writes one of four stores: per-user Settings.Default, DataModel.LoadConfig/SaveConfig under
 * "KAM"/"Settings", the global options record from LoadGlobalOptions/SaveGlobalOptions, and the
 * in-place DataModel.MandantSettings. The Bausteine selections map an edited model back to a known
 * default by its JSON, or to CustomBaustein, and push the edited value into the session through
 * the concrete ApplicationModel. Dialog commands hand clones of the session's All and Mandant
 * models to a manager, and write back only when the dialog returns true. The constructor must
 * assign ApplicationModel and DataModel before any setter or check runs.
 */
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Fibu;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Dialogs;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models.Bausteine;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Properties;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// Change notification comes from the BindableOptionsModel base through OnPropertyChanged;
    /// every setter below returns early on an unchanged value, so no event fires for a no-op
    /// assignment.
    /// </summary>
    public sealed class OptionsModel : BindableOptionsModel
    {
        #region Private Fields

        /// <summary>
        /// Holds the message for the local statement folder; null means no error. Only the
        /// LokaleKontoauszugsdateienFolder setter assigns it, so a freshly built model shows no
        /// error even if the stored folder is missing.
        /// </summary>
        private string _lokaleKontoauszugsdateienFolderError;

        #endregion Private Fields

        #region Internal Constructors

        /// <summary>
        /// Order matters: ApplicationModel and DataModel are assigned first because the Selected*
        /// setters and CheckStaVerzeichnis read them. Each default list holds the default
        /// dictionary's values with CustomBaustein appended last, so the view can always offer a
        /// custom entry.
        /// </summary>
        internal OptionsModel(IApplicationModel applicationModel, IDataModel dataModel)
        {
            ApplicationModel = applicationModel;
            DataModel = dataModel;

            DefaultOposBausteine = new ObservableCollection<BausteineModel>(BausteineModel.DefaultBausteine[BausteineVerwendung.OposText].Values);
            DefaultOposBausteine.Add(BausteineModel.CustomBaustein);

            DefaultTextBausteine = new ObservableCollection<BausteineModel>(BausteineModel.DefaultBausteine[BausteineVerwendung.StandardText].Values);
            DefaultTextBausteine.Add(BausteineModel.CustomBaustein);

            DefaultBelegBausteine = new ObservableCollection<BausteineModel>(BausteineModel.DefaultBausteine[BausteineVerwendung.StandardBeleg].Values);
            DefaultBelegBausteine.Add(BausteineModel.CustomBaustein);

            // Only a concrete ApplicationModel carries a KamSession; with any other
            // IApplicationModel the three selections stay null. These assignments run the full
            // setters, so besides choosing the displayed entry they may call UpdateBausteineModel
            // with the session's current value.
            var am = ApplicationModel as ApplicationModel;
            if (am != null)
            {
                SelectedOposBaustein = am.KamSession.OposTextBausteine;
                SelectedTextBaustein = am.KamSession.StandardTextBausteine;
                SelectedBelegBaustein = am.KamSession.StandardBelegBausteine;
            }
            // Sets a flag on the shared CommonOptionsModel singleton, so every construction of
            // this model resets it to false for the whole application.
            CommonOptionsModel.Instance.ShowBuchungFelderAutoSelect = false;

            // Validates the stored STA folder up front so StaVerzeichnisError is already filled
            // when the view first binds.
            CheckStaVerzeichnis();
        }

        #endregion Internal Constructors

        #region Public Properties

        /// <summary>
        /// Typed as the interface, but most members cast it to the concrete ApplicationModel and
        /// silently do nothing when the cast fails.
        /// </summary>
        public IApplicationModel ApplicationModel { get; }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Source for config values, global options and Mandant settings; getters read it on every
        /// access instead of caching.
        /// </summary>
        private IDataModel DataModel { get; }

        #endregion Private Properties

        public ObservableCollection<BausteineModel> DefaultOposBausteine { get; }
        private BausteineModel _selectedOposBaustein;
        /// <summary>
        /// The setter stores a display entry, not the value passed in. The value's JSON is looked
        /// up in the OposText defaults: a match yields that default instance, no match yields
        /// CustomBaustein. The session is updated even when the display entry does not change. If a
        /// Mandant model exists it receives the value; otherwise a Mandant copy is cloned from All
        /// only when the value's JSON differs from All's JSON, so a value equal to All creates no
        /// copy. Passing CustomBaustein itself skips lookup and session update.
        /// </summary>
        public BausteineModel SelectedOposBaustein
        {
            get => _selectedOposBaustein;
            set
            {
                BausteineModel select = null;
                if (value != BausteineModel.CustomBaustein)
                {
                    var json = value.ToJson();
                    BausteineModel.DefaultBausteine[BausteineVerwendung.OposText].TryGetValue(json, out select);
                    if (ApplicationModel is ApplicationModel am)
                    {
                        if (am.KamSession.OposTextBausteineMandant != null)
                        {
                            am.UpdateBausteineModel(BausteineVerwendung.OposText, am.KamSession.OposTextBausteineMandant, value);
                        }
                        else
                        {
                            if (am.KamSession.OposTextBausteineAll.ToJson() != json)
                            {
                                var newMandantModel = am.KamSession.CloneOposTextBausteineToMandant();
                                am.UpdateBausteineModel(BausteineVerwendung.OposText, newMandantModel, value);
                            }
                        }
                    }
                }
                // TryGetValue leaves select null on a miss, so any JSON not found among the
                // defaults shows as the custom entry.
                if (select is null) select = BausteineModel.CustomBaustein;
                // IsCustomOposBaustein is derived, so its change is raised alongside the selection
                // but only when the displayed entry really changed.
                if (_selectedOposBaustein != select)
                {
                    _selectedOposBaustein = select;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(IsCustomOposBaustein));
                }
            }
        }
        /// <summary>
        /// Reference comparison with the shared CustomBaustein instance, which the setter
        /// substitutes for every unmatched value.
        /// </summary>
        public bool IsCustomOposBaustein => SelectedOposBaustein == BausteineModel.CustomBaustein;


        public ObservableCollection<BausteineModel> DefaultTextBausteine { get; }
        private BausteineModel _selectedTextBaustein;
        /// <summary>
        /// Same mapping and session write-back as SelectedOposBaustein, applied to the StandardText
        /// defaults and the session's StandardText All and Mandant models.
        /// </summary>
        public BausteineModel SelectedTextBaustein
        {
            get => _selectedTextBaustein;
            set
            {
                BausteineModel select = null;
                if (value != BausteineModel.CustomBaustein)
                {
                    var json = value.ToJson();
                    BausteineModel.DefaultBausteine[BausteineVerwendung.StandardText].TryGetValue(json, out select);
                    if (ApplicationModel is ApplicationModel am)
                    {
                        if (am.KamSession.StandardTextBausteineMandant != null)
                        {
                            am.UpdateBausteineModel(BausteineVerwendung.StandardText, am.KamSession.StandardTextBausteineMandant, value);
                        }
                        else
                        {
                            if (am.KamSession.StandardTextBausteineAll.ToJson() != json)
                            {
                                var newMandantModel = am.KamSession.CloneStandardTextBausteineToMandant();
                                am.UpdateBausteineModel(BausteineVerwendung.StandardText, newMandantModel, value);
                            }
                        }
                    }
                }
                if (select is null) select = BausteineModel.CustomBaustein;
                if (_selectedTextBaustein != select)
                {
                    _selectedTextBaustein = select;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(IsCustomTextBaustein));
                }
            }
        }
        public bool IsCustomTextBaustein => SelectedTextBaustein == BausteineModel.CustomBaustein;

        public ObservableCollection<BausteineModel> DefaultBelegBausteine { get; }
        private BausteineModel _selectedBelegBaustein;
        /// <summary>
        /// Same mapping and session write-back as SelectedOposBaustein, applied to the
        /// StandardBeleg defaults and the session's StandardBeleg All and Mandant models.
        /// </summary>
        public BausteineModel SelectedBelegBaustein
        {
            get => _selectedBelegBaustein;
            set
            {
                BausteineModel select = null;
                if (value != BausteineModel.CustomBaustein)
                {
                    var json = value.ToJson();
                    BausteineModel.DefaultBausteine[BausteineVerwendung.StandardBeleg].TryGetValue(json, out select);
                    if (ApplicationModel is ApplicationModel am)
                    {
                        if (am.KamSession.StandardBelegBausteineMandant != null)
                        {
                            am.UpdateBausteineModel(BausteineVerwendung.StandardBeleg, am.KamSession.StandardBelegBausteineMandant, value);
                        }
                        else
                        {
                            if (am.KamSession.StandardBelegBausteineAll.ToJson() != json)
                            {
                                var newMandantModel = am.KamSession.CloneStandardBelegBausteineToMandant();
                                am.UpdateBausteineModel(BausteineVerwendung.StandardBeleg, newMandantModel, value);
                            }
                        }
                    }
                }
                if (select is null) select = BausteineModel.CustomBaustein;
                if (_selectedBelegBaustein != select)
                {
                    _selectedBelegBaustein = select;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(IsCustomBelegBaustein));
                }
            }
        }
        public bool IsCustomBelegBaustein => SelectedBelegBaustein == BausteineModel.CustomBaustein;

        /// <summary>
        /// Per-user setting; this setter assigns Settings.Default but does not call Save on it.
        /// </summary>
        public bool AuszugnummerAnzeigen
        {
            get { return Settings.Default.AuszugnummerAnzeigen; }
            set
            {
                if (value == Settings.Default.AuszugnummerAnzeigen) return;
                Settings.Default.AuszugnummerAnzeigen = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stored under the key "BuchungsStattValutaDatum", which differs from the property name,
        /// with true as the default when nothing is stored. Unlike the AutoAssign options, a change
        /// triggers ReloadAfterStammdatenChanged on the concrete ApplicationModel.
        /// </summary>
        public bool BuchungsDatumStattValuta
        {
            // Each read queries the config store anew, so the value reflects changes made
            // elsewhere.
            get { return DataModel.LoadConfig(true, null, "KAM", "Settings", "BuchungsStattValutaDatum", true); }
            set
            {
                if (DataModel.LoadConfig(true, null, "KAM", "Settings", "BuchungsStattValutaDatum", true) == value) return;
                DataModel.SaveConfig(true, null, "KAM", "Settings", "BuchungsStattValutaDatum", value);
                OnPropertyChanged();
                if (ApplicationModel is ApplicationModel am) am.ReloadAfterStammdatenChanged();
            }
        }

        /// <summary>
        /// True only while DataModel.IsOnline is false. The three AutoAssign options below each
        /// default to false and are saved without any reload.
        /// </summary>
        public bool AutoAssignActive => DataModel.IsOnline == false;
        public bool AutoAssignAusgangsrechnungen
        {
            get { return DataModel.LoadConfig(true, null, "KAM", "Settings", "AutoAssignAusgangsrechnungen", false); }
            set
            {
                if (DataModel.LoadConfig(true, null, "KAM", "Settings", "AutoAssignAusgangsrechnungen", false) == value)
                    return;
                DataModel.SaveConfig(true, null, "KAM", "Settings", "AutoAssignAusgangsrechnungen", value);
                OnPropertyChanged();
            }
        }

        public bool AutoAssignEingangsrechnungen
        {
            get { return DataModel.LoadConfig(true, null, "KAM", "Settings", "AutoAssignEingangsrechnungen", false); }
            set
            {
                if (DataModel.LoadConfig(true, null, "KAM", "Settings", "AutoAssignEingangsrechnungen", false) == value)
                    return;
                DataModel.SaveConfig(true, null, "KAM", "Settings", "AutoAssignEingangsrechnungen", value);
                OnPropertyChanged();
            }
        }

        public bool AutoAssignKostenbelege
        {
            get { return DataModel.LoadConfig(true, null, "KAM", "Settings", "AutoAssignKostenbelege", false); }
            set
            {
                if (DataModel.LoadConfig(true, null, "KAM", "Settings", "AutoAssignKostenbelege", false) == value) return;
                DataModel.SaveConfig(true, null, "KAM", "Settings", "AutoAssignKostenbelege", value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stored config flag, default false; changing it raises only its own notification and
        /// triggers no reload.
        /// </summary>
        public bool UseBuchungszeitraum
        {
            get { return DataModel.LoadConfig(true, null, "KAM", "Settings", "UseBuchungszeitraum", false); }
            set
            {
                if (DataModel.LoadConfig(true, null, "KAM", "Settings", "UseBuchungszeitraum", false) == value) return;
                DataModel.SaveConfig(true, null, "KAM", "Settings", "UseBuchungszeitraum", value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stored config flag, default false; like UseBuchungszeitraum it is saved without a
        /// reload.
        /// </summary>
        public bool DokumentenzuordnungManuell
        {
            get { return DataModel.LoadConfig(true, null, "KAM", "Settings", "DokumentenzuordnungManuell", false); }
            set
            {
                if (DataModel.LoadConfig(true, null, "KAM", "Settings", "DokumentenzuordnungManuell", false) == value) return;
                DataModel.SaveConfig(true, null, "KAM", "Settings", "DokumentenzuordnungManuell", value);
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Held only in memory: it starts as true, is never persisted, and nothing in this class
        /// changes it.
        /// </summary>
        private bool _canBuchungsDatumStattValuta = true;
        public bool CanBuchungsDatumStattValuta
        {
            get { return _canBuchungsDatumStattValuta; }
            set
            {
                if (value == _canBuchungsDatumStattValuta) return;
                _canBuchungsDatumStattValuta = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Account list and detail panel change places (FormsControl binds KamControl.HistoricView to it).
        /// </summary>
        public bool ControlsVertauschen
        {
            get { return Settings.Default.ControlsVertauschen; }
            set
            {
                if (value == Settings.Default.ControlsVertauschen) return;
                Settings.Default.ControlsVertauschen = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Per-user setting with the same assign-and-notify pattern as AuszugnummerAnzeigen.
        /// </summary>
        public bool FertigeBuchungenUeberspringen
        {
            get { return Settings.Default.FertigeBuchungenUeberspringen; }
            set
            {
                if (value == Settings.Default.FertigeBuchungenUeberspringen) return;
                Settings.Default.FertigeBuchungenUeberspringen = value;
                OnPropertyChanged();
            }
        }
        public bool SpeichernAusFibuSofortSpeichern
        {
            get { return Settings.Default.SpeichernAusFibuSofortSpeichern; }
            set
            {
                if (value == Settings.Default.SpeichernAusFibuSofortSpeichern) return;
                Settings.Default.SpeichernAusFibuSofortSpeichern = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The command is created on first access and cached. Score details are closed before the
        /// dialog opens. The manager gets clones, so a cancelled dialog leaves the session
        /// unchanged. On confirmation a Mandant model, if present, is written with false; otherwise
        /// the All model is written with true.
        /// </summary>
        public ICommand ShowMatchScoreDialogCommand => _showMatchScoreDialogCommand ?? (_showMatchScoreDialogCommand = new DelegateCommand(o =>
        {
            if (!(ApplicationModel is ApplicationModel am)) return;
            am.CloseScoreDetails();
            var scoreManager = new MatchScoreManager(am, am.KamSession.MatchScoreAll.Clone(), am.KamSession.MatchScoreMandant?.Clone());
            if (new MatchScoreDialog(scoreManager).ShowDialog(am.MainWindow) != true) return;
            if (scoreManager.MandantModel is null)
            {
                am.UpdateMatchScoreModel(scoreManager.AllModel, true);
            }
            else
            {
                am.UpdateMatchScoreModel(scoreManager.MandantModel, false);
            }
        }));
        ICommand _showMatchScoreDialogCommand;

        /// <summary>
        /// The manager gets clones of the session's All and Mandant OposText models plus the
        /// default Baustein for this usage. Edits stay in those clones until the dialog returns
        /// true.
        /// </summary>
        public ICommand ShowOposTextBausteineDialogCommand => _showOposTextBausteineDialogCommand ?? (_showOposTextBausteineDialogCommand = new DelegateCommand(o =>
        {
            if (!(ApplicationModel is ApplicationModel am)) return;
            var verwendung = BausteineVerwendung.OposText;
            var manager = new BausteineManager(verwendung, am, "Buchungstext bei OPOS-Zuordnung bearbeiten", am.KamSession.OposTextBausteineAll.Clone(), am.KamSession.OposTextBausteineMandant?.Clone(), BausteineModel.DefaultBaustein(verwendung));
            var result = new EditBausteineDialog(manager).ShowDialog(am.MainWindow);
            // Only the all-clients result is written here when no client model exists. The
            // selection setter below handles the client case, and it runs only when the dialog was
            // confirmed.
            if (result == true && manager.MandantModel is null) am.UpdateBausteineModel(manager.Verwendung, am.KamSession.OposTextBausteineAll, manager.AllModel, true);
            // Routing the edited model through the setter maps it to a default entry or to
            // CustomBaustein. When a Mandant model exists, the setter's Mandant branch is what
            // writes it into the session.
            if (result == true) SelectedOposBaustein = manager.MandantModel ?? manager.AllModel;
        }));
        ICommand _showOposTextBausteineDialogCommand;

        /// <summary>
        /// Personenkonto text has no selection property, so both results are written here directly.
        /// In the Mandant case, ClonePerskontoTextBausteineToMandant is called on every
        /// confirmation and its result is then updated with the edited Mandant model.
        /// </summary>
        public ICommand ShowPerskontoTextBausteineDialogCommand => _showPerskontoTextBausteineDialogCommand ?? (_showPerskontoTextBausteineDialogCommand = new DelegateCommand(o =>
        {
            if (!(ApplicationModel is ApplicationModel am)) return;
            var verwendung = BausteineVerwendung.PersonenkontoText;
            var manager = new BausteineManager(verwendung, am, "Buchungstext bei Personenkonto-Zuordnung bearbeiten", am.KamSession.PerskontoTextBausteineAll.Clone(), am.KamSession.PerskontoTextBausteineMandant?.Clone(), BausteineModel.DefaultBaustein(verwendung));
            var result = new EditBausteineDialog(manager).ShowDialog(am.MainWindow);

            if (result == true)
            {
                if (manager.MandantModel is null)
                {
                    am.UpdateBausteineModel(manager.Verwendung, am.KamSession.PerskontoTextBausteineAll, manager.AllModel, true);
                }
                else
                {
                    am.UpdateBausteineModel(manager.Verwendung, am.KamSession.ClonePerskontoTextBausteineToMandant(), manager.MandantModel);
                }
            }
        }));
        ICommand _showPerskontoTextBausteineDialogCommand;

        /// <summary>
        /// Same flow as the OPOS dialog: an All-only result is written directly, and
        /// SelectedTextBaustein handles the Mandant case and the displayed entry.
        /// </summary>
        public ICommand ShowStandardTextBausteineDialogCommand => _showStandardTextBausteineDialogCommand ?? (_showStandardTextBausteineDialogCommand = new DelegateCommand(o =>
        {
            if (!(ApplicationModel is ApplicationModel am)) return;
            var verwendung = BausteineVerwendung.StandardText;
            var manager = new BausteineManager(verwendung, am, "Buchungstext, falls sonst leer, bearbeiten", am.KamSession.StandardTextBausteineAll.Clone(), am.KamSession.StandardTextBausteineMandant?.Clone(), BausteineModel.DefaultBaustein(verwendung));
            var result = new EditBausteineDialog(manager).ShowDialog(am.MainWindow);

            if (result == true && manager.MandantModel is null) am.UpdateBausteineModel(manager.Verwendung, am.KamSession.StandardTextBausteineAll, manager.AllModel, true);
            if (result == true) SelectedTextBaustein = manager.MandantModel ?? manager.AllModel;
        }));
        ICommand _showStandardTextBausteineDialogCommand;
        
        /// <summary>
        /// Same flow as the OPOS dialog for document numbers, with SelectedBelegBaustein taking the
        /// final model.
        /// </summary>
        public ICommand ShowStandardBelegBausteineDialogCommand => _showStandardBelegBausteineDialogCommand ?? (_showStandardBelegBausteineDialogCommand = new DelegateCommand(o =>
        {
            if (!(ApplicationModel is ApplicationModel am)) return;
            var verwendung = BausteineVerwendung.StandardBeleg;
            var manager = new BausteineManager(verwendung, am, "Belegnummer, falls sonst leer, bearbeiten", am.KamSession.StandardBelegBausteineAll.Clone(), am.KamSession.StandardBelegBausteineMandant?.Clone(), BausteineModel.DefaultBaustein(verwendung));
            var result = new EditBausteineDialog(manager).ShowDialog(am.MainWindow);

            if (result == true && manager.MandantModel is null) am.UpdateBausteineModel(manager.Verwendung, am.KamSession.StandardBelegBausteineAll, manager.AllModel, true);
            if (result == true) SelectedBelegBaustein = manager.MandantModel ?? manager.AllModel;
        }));
        ICommand _showStandardBelegBausteineDialogCommand;

        /// <summary>
        /// Edits the number patterns on clones as the other dialogs do. A confirmed Mandant result
        /// goes into a fresh Mandant clone of the session patterns with false; an All-only result
        /// goes into the session's All patterns with true.
        /// </summary>
        public ICommand ShowDbtKrdKndNrPatternDialogCommand => _showDbtKrdKndNrPatternDialogCommand ?? (_showDbtKrdKndNrPatternDialogCommand = new DelegateCommand(o =>
        {
            if (!(ApplicationModel is ApplicationModel am)) return;
            var manager = new EditDbtKrdKndNrPatternManager(am, am.KamSession.DbtKrdKndNrPatternsAll.Clone(), am.KamSession.DbtKrdKndNrPatternsMandant?.Clone());
            if (new EditDbtKrdKndNrPatternDialog(manager).ShowDialog(am.MainWindow) != true) return;
            if (manager.MandantModel is null)
            {
                am.UpdateDbtKrdKndNrPatternModel(am.KamSession.DbtKrdKndNrPatternsAll, manager.AllModel, true);
            }
            else
            {
                am.UpdateDbtKrdKndNrPatternModel(am.KamSession.CloneDbtKrdKndNrPatternsToMandant(), manager.MandantModel, false);
            }
        }));
        ICommand _showDbtKrdKndNrPatternDialogCommand;



        /// <summary>
        /// Per-user switch; it does not validate or create the folder named by
        /// LokaleKontoauszugsdateienFolder.
        /// </summary>
        public bool LokaleKontoauszugsdateien
        {
            get => Settings.Default.LokaleKontoauszugsdateien;
            set
            {
                if (value == Settings.Default.LokaleKontoauszugsdateien) return;
                Settings.Default.LokaleKontoauszugsdateien = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The configured folder is returned without checking that it exists. If none is
        /// configured, the default Documents\vallalia\Kontoauszüge is used and created if possible;
        /// a failure to create it is ignored and the path is still returned.
        /// </summary>
        public static string GetLokaleKontoauszugsdateienFolder()
        {
            if (!string.IsNullOrEmpty(Settings.Default.LokaleKontoauszugsdateienFolder))
                return Settings.Default.LokaleKontoauszugsdateienFolder;

            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "vallalia", "Kontoauszüge");
            if (Directory.Exists(folder)) return folder;
            try { Directory.CreateDirectory(folder); } catch { }
            return folder;
        }

        /// <summary>
        /// Reading goes through GetLokaleKontoauszugsdateienFolder, so a read can create the
        /// default directory. The setter compares against the raw stored setting, not the getter's
        /// result. For example, with nothing stored, assigning the default path still stores it
        /// explicitly.
        /// </summary>
        public string LokaleKontoauszugsdateienFolder
        {
            get => GetLokaleKontoauszugsdateienFolder();
            set
            {
                if (value == Settings.Default.LokaleKontoauszugsdateienFolder) return;
                Settings.Default.LokaleKontoauszugsdateienFolder = value;
                // The error is computed only on assignment; a folder deleted later is not reported
                // until the next change.
                LokaleKontoauszugsdateienFolderError = Directory.Exists(value) ? null : "Verzeichnis nicht gefunden";
                OnPropertyChanged();
            }
        }

        public string LokaleKontoauszugsdateienFolderError
        {
            get { return _lokaleKontoauszugsdateienFolderError; }
            set
            {
                if (value == _lokaleKontoauszugsdateienFolderError) return;
                _lokaleKontoauszugsdateienFolderError = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Opens the folder picker at the current folder; a cancelled or empty result leaves the
        /// setting unchanged.
        /// </summary>
        public ICommand LokaleKontoauszugsdateienCommand => _lokaleKontoauszugsdateienCommand ?? (_lokaleKontoauszugsdateienCommand = new DelegateCommand(o =>
        {
            var folder = Vallalia.Common.Ui.Utils.Utilities.OpenFolderDialogEx(ApplicationModel.MainWindow, "Verzeichnis mit lokalen Kontoauszügen", LokaleKontoauszugsdateienFolder);
            if (!string.IsNullOrEmpty(folder)) LokaleKontoauszugsdateienFolder = folder;
        }));
        ICommand _lokaleKontoauszugsdateienCommand;

        public bool LokaleKontoauszugsdateienMandantenFolder
        {
            get => Settings.Default.LokaleKontoauszugsdateienMandantenFolder;
            set
            {
                if (value == Settings.Default.LokaleKontoauszugsdateienMandantenFolder) return;
                Settings.Default.LokaleKontoauszugsdateienMandantenFolder = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Assigning null makes the setter save global options without a folder, and
        /// CheckStaVerzeichnis then clears the error.
        /// </summary>
        public ICommand ClearStaVerzeichnis => _clearStaVerzeichnis ?? (_clearStaVerzeichnis = new DelegateCommand(o =>
        {
            StaVerzeichnis = null;
        }));
        ICommand _clearStaVerzeichnis;
        /// <summary>
        /// Uses Application.Current.MainWindow as owner instead of ApplicationModel.MainWindow; a
        /// cancelled dialog changes nothing.
        /// </summary>
        public ICommand ChooseStaVerzeichnis => _chooseStaVerzeichnis ?? (_chooseStaVerzeichnis = new DelegateCommand(o =>
        {
            var folder = Vallalia.Common.Ui.Utils.Utilities.OpenFolderDialogEx(Application.Current.MainWindow, "Bitte Verzeichnis wählen", StaVerzeichnis);
            if (string.IsNullOrEmpty(folder)) return;
            StaVerzeichnis = folder;
        }));
        ICommand _chooseStaVerzeichnis;
        string _staVerzeichnis;
        /// <summary>
        /// The getter reloads global options on every read and overwrites the cached field,
        /// yielding null when no options exist. The setter compares against that cache, then saves
        /// a complete GlobalKamOptions record. The other three fields come from their getters,
        /// which reload from the store, so all four values are written together. Validation runs
        /// after the save and before notification.
        /// </summary>
        public string StaVerzeichnis
        {
            get { return _staVerzeichnis = DataModel.LoadGlobalOptions()?.StaVerzeichnis; }
            set
            {
                if (value == _staVerzeichnis) return;
                _staVerzeichnis = value;
                DataModel.SaveGlobalOptions(new GlobalKamOptions(value, LadeStaBeimCheck, DeleteUmsaetzeBetrag0, BankoDienstBucht));
                CheckStaVerzeichnis();
                OnPropertyChanged();
            }
        }
        string _staVerzeichnisError;
        public string StaVerzeichnisError
        {
            get { return _staVerzeichnisError; }
            set
            {
                if (value == _staVerzeichnisError) return;
                _staVerzeichnisError = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed once from the static GlobalKamOptions.ImportExtensions list and cached; for
        /// example, entries a and b yield "a, b". An empty join result is rebuilt on each read.
        /// </summary>
        string _importExtensions;
        public string ImportExtensions
        {
            get
            {
                if (string.IsNullOrEmpty(_importExtensions))
                {
                    _importExtensions = string.Join(", ", GlobalKamOptions.ImportExtensions);
                }
                return _importExtensions;
            }
        }

        /// <summary>
        /// Reloaded from global options on each read, defaulting to false when none exist. The
        /// setter rebuilds the whole record using the current values of the other three options.
        /// </summary>
        bool _ladeStaBeimCheck;
        public bool LadeStaBeimCheck
        {
            get { return _ladeStaBeimCheck = DataModel.LoadGlobalOptions()?.LadeStaBeimCheck ?? false; }
            set
            {
                if (value == _ladeStaBeimCheck) return;
                _ladeStaBeimCheck = value;
                DataModel.SaveGlobalOptions(new GlobalKamOptions(StaVerzeichnis, value, DeleteUmsaetzeBetrag0, BankoDienstBucht));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Same load, default and full-record save pattern as LadeStaBeimCheck.
        /// </summary>
        bool _deleteUmsaetzeBetrag0;
        public bool DeleteUmsaetzeBetrag0
        {
            get { return _deleteUmsaetzeBetrag0 = DataModel.LoadGlobalOptions()?.DeleteUmsaetzeBetrag0 ?? false; }
            set
            {
                if (value == _deleteUmsaetzeBetrag0) return;
                _deleteUmsaetzeBetrag0 = value;
                DataModel.SaveGlobalOptions(new GlobalKamOptions(StaVerzeichnis, LadeStaBeimCheck, value, BankoDienstBucht));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Same load, default and full-record save pattern as LadeStaBeimCheck.
        /// </summary>
        bool _bankoDienstBucht;
        public bool BankoDienstBucht
        {
            get { return _bankoDienstBucht = DataModel.LoadGlobalOptions()?.BankoDienstBucht ?? false; }
            set
            {
                if (value == _bankoDienstBucht) return;
                _bankoDienstBucht = value;
                DataModel.SaveGlobalOptions(new GlobalKamOptions(StaVerzeichnis, LadeStaBeimCheck, DeleteUmsaetzeBetrag0, value));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Mutates the shared MandantSettings object in place before saving it, then reloads
        /// dependent data through the concrete ApplicationModel.
        /// </summary>
        public decimal SucheOposMitSkontoWert
        {
            get { return DataModel.MandantSettings.Skontosatz; }
            set
            {
                if (DataModel.MandantSettings.Skontosatz == value) return;
                DataModel.MandantSettings.Skontosatz = value;
                DataModel.SaveMandantSettings(DataModel.MandantSettings);
                OnPropertyChanged();
                if (ApplicationModel is ApplicationModel am) am.ReloadAfterStammdatenChanged();
            }
        }

        /// <summary>
        /// Shares the MandantSettings save-and-reload path with SucheOposMitSkontoWert; each change
        /// saves the whole settings object.
        /// </summary>
        public bool SucheOposMitSkonto
        {
            get { return DataModel.MandantSettings.UseBisProzentsatz; }
            set
            {
                if (DataModel.MandantSettings.UseBisProzentsatz == value) return;
                DataModel.MandantSettings.UseBisProzentsatz = value;
                DataModel.SaveMandantSettings(DataModel.MandantSettings);
                OnPropertyChanged();
                if (ApplicationModel is ApplicationModel am) am.ReloadAfterStammdatenChanged();
            }
        }

        /// <summary>
        /// Stored config flag, default false; unlike the AutoAssign flags, a change triggers a
        /// reload through the concrete ApplicationModel.
        /// </summary>
        public bool SearchOposBetrag
        {
            get { return DataModel.LoadConfig(true, null, "KAM", "Settings", "SearchOposBetrag", false); }
            set
            {
                if (DataModel.LoadConfig(true, null, "KAM", "Settings", "SearchOposBetrag", false) == value) return;
                DataModel.SaveConfig(true, null, "KAM", "Settings", "SearchOposBetrag", value);
                OnPropertyChanged();
                if (ApplicationModel is ApplicationModel am) am.ReloadAfterStammdatenChanged();
            }
        }

        /// <summary>
        /// Sets StaVerzeichnisError from the stored folder; an empty value is accepted. A value
        /// starting with an ASCII letter must be a bare drive: "d", "d:" or "d:\". For "D:" the
        /// check looks for "d:\daten" and reports an error if it is absent. Any longer letter-led
        /// value, such as "c:\daten" or a relative "daten", gets the root-only message. Other
        /// values must match the network path pattern.
        /// </summary>
        void CheckStaVerzeichnis()
        {
            var folder = StaVerzeichnis;
            if (string.IsNullOrEmpty(folder)) { StaVerzeichnisError = null; return; }
            // Only the first character is tested; non-ASCII letters fall outside 'a'..'z' and are
            // checked against the network pattern.
            if (folder.ToLower()[0] >= 'a' && folder.ToLower()[0] <= 'z')
            {
                if (folder.Length == 1 || (folder.Length == 2 && folder[1] == ':') || (folder.Length == 3 && folder[1] == ':' && folder[2] == '\\'))
                {
                    var path = Path.Combine($"{folder.ToLower()[0]}:\\", "daten");
                    if (Directory.Exists(path)) { StaVerzeichnisError = null; return; }
                    StaVerzeichnisError = "Auf dem angegeben Laufwerk liegt kein Datenverzeichnis";
                    return;
                }
                StaVerzeichnisError = "Pfade mit Laufwerksbuchstaben dürfen nur das Wurzelverzeichnis sein (\"c:\\\", aber nicht \"c:\\daten\")";
                return;
            }
            // The pattern has no anchors, so it only requires two backslashes, a segment, a
            // backslash and a second segment somewhere in the string. For example, \\srv\share
            // passes, while \\srv alone does not.
            if (Regex.IsMatch(folder, @"\\\\(?<s>[^\\]+)\\(?<f>[^\\]+)(?<p>\\.+){0,}")) { StaVerzeichnisError = null; return; }
            StaVerzeichnisError = "Nicht unterstütze Verzeichnisschreibweise";
        }
    }
}
