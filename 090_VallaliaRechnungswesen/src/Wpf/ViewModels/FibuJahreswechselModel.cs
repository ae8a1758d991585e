/*
 * Holds the state and commands of a dialog that loads two Wirtschaftsjahr records and a set of
 * balance accounts through a FibuJahreswechselBaseManagement, lets the user tick accounts and pick
 * three EB accounts, and then runs the change and closes the window with a DialogResult. The
 * constructor only wires commands. Initialize must be called once before anything else; it creates
 * the shared FibuJahreswechselSettings and starts loading on a background task. Every
 * SelectableKonten row reads and writes its tick straight in that settings object, which
 * management.DoJahreswechsel later receives. Dispose detaches both event handlers and drops the
 * references.
 */
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.ComponentModel;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MessageBoxButton = Vallalia.Common.Ui.Controls.MessageBoxButton;

namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
    /// <summary>
    /// Implements INotifyPropertyChanged for data binding, and IDisposable to unhook the management
    /// and settings events.
    /// </summary>
    internal class FibuJahreswechselModel : INotifyPropertyChanged, IDisposable
    {
        private string busyText;
        private FibuJahreswechselBaseManagement management;
        private FibuJahreswechselSettings settings;
        /// <summary>
        /// Nesting counter behind IsBusy, not a flag, so overlapping busy phases do not clear each
        /// other.
        /// </summary>
        private int isBusy;


        private ObservableCollection<SelectableKonten> listBilanzkonten;
        private List<SachkontoSimple> listEbKontoSachkonten;
        private List<SachkontoSimple> listEbKontoDebitoren;
        private List<SachkontoSimple> listEbKontoKreditoren;

        /// <summary>
        /// Owning dialog; it is used for message boxes, DialogResult and Close.
        /// </summary>
        private WindowBaseExt window;

        public FibuJahreswechselModel(WindowBaseExt window)
        {
            this.window = window ?? throw new ArgumentNullException(nameof(window));


            ShowHelpCommand = new DelegateCommand(param => ShowHelp());
            DoJahreswechselCommand = new DelegateCommand(x => this.DoJahreswechsel());
            // The close command keeps the window's current DialogResult and treats an unset value
            // as false.
            CloseCommand = new DelegateCommand(x => this.CloseInternal(window.DialogResult.GetValueOrDefault(false)));
            SelectAllBilanzkontenCommand = new DelegateCommand(x => this.SelectAllBilanzkonten(true));
            DeSelectAllBilanzkontenCommand = new DelegateCommand(x => this.SelectAllBilanzkonten(false));
        }

        /// <summary>
        /// Null until Initialize runs and again after Dispose.
        /// </summary>
        public FibuJahreswechselSettings Settings => settings;

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Only ever turns true: it is ORed with the loader's flag and set when changed account
        /// selections are saved.
        /// </summary>
        internal bool StammdatenChangedExcludedNextWj { get; private set; }

        public bool CanShowHelp => management?.CanShowHelp == true;

        /// <summary>
        /// True while the counter is above zero, so true, true, false still leaves it busy at 1.
        /// </summary>
        public bool IsBusy
        {
            get => isBusy > 0;
            set
            {
                // A false with the counter already at zero is ignored, so the counter cannot go
                // negative; each real change raises IsBusy.
                if (value || isBusy > 0)
                {
                    isBusy += value ? 1 : -1;
                    OnPropertyChanged("IsBusy");
                }
            }
        }

        public string BusyText
        {
            get => busyText;
            set
            {
                if (busyText != value)
                {
                    busyText = value;
                    OnPropertyChanged("BusyText");
                }
            }
        }

        public ObservableCollection<SelectableKonten> ListBilanzkonten
        {
            get => listBilanzkonten;
            set
            {
                if (value != listBilanzkonten)
                {
                    listBilanzkonten = value;
                    OnPropertyChanged("ListBilanzkonten");
                }
            }
        }

        /// <summary>
        /// The getter turns the id stored in Settings into its display number. The setter matches
        /// the typed number against the list. An empty value stores 0, and an unknown number leaves
        /// the setting unchanged.
        /// </summary>
        public string EbKontoSachkontenNr
        {
            get => GetDisplayKonto(ListEbKontoSachkonten, Settings?.EbKontoSachkonten ?? 0, false);
            set
            {
                if (Settings is null || ListEbKontoSachkonten is null)
                    return;
                // Raises nothing itself; once Settings.EbKontoSachkonten changes,
                // settings_PropertyChanged re-raises the Nr and Bez properties.
                if (value != EbKontoSachkontenNr)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        Settings.EbKontoSachkonten = 0;
                    }
                    else
                    {
                        var x = ListEbKontoSachkonten.FirstOrDefault(x => x.DisplayNummer == value);
                        if (x is not null)
                            Settings.EbKontoSachkonten = x.Id;
                    }
                }
            }
        }
        public string EbKontoSachkontenBez => GetDisplayKonto(ListEbKontoSachkonten, Settings?.EbKontoSachkonten ?? 0, true);

        /// <summary>
        /// Also raises EbKontoSachkontenReadOnly, because that value is derived from the list's
        /// count.
        /// </summary>
        public List<SachkontoSimple> ListEbKontoSachkonten
        {
            get => listEbKontoSachkonten;
            set
            {
                if (value != listEbKontoSachkonten)
                {
                    listEbKontoSachkonten = value;
                    OnPropertyChanged("ListEbKontoSachkonten");
                    OnPropertyChanged("EbKontoSachkontenReadOnly");
                }
            }
        }

        /// <summary>
        /// With zero or one candidate there is nothing to choose, so the field is shown read-only.
        /// </summary>
        public bool EbKontoSachkontenReadOnly => (ListEbKontoSachkonten?.Count ?? 0) <= 1;


        /// <summary>
        /// Works like EbKontoSachkontenNr, but against the debtor list and
        /// Settings.EbKontoDebitoren.
        /// </summary>
        public string EbKontoDebitorenNr
        {
            get => GetDisplayKonto(ListEbKontoDebitoren, Settings?.EbKontoDebitoren ?? 0, false);
            set
            {
                if (Settings is null || ListEbKontoDebitoren is null)
                    return;
                if (value != EbKontoDebitorenNr)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        Settings.EbKontoDebitoren = 0;
                    }
                    else
                    {
                        var x = ListEbKontoDebitoren.FirstOrDefault(x => x.DisplayNummer == value);
                        if (x is not null)
                            Settings.EbKontoDebitoren = x.Id;
                    }
                }
            }
        }
        public string EbKontoDebitorenBez => GetDisplayKonto(ListEbKontoDebitoren, Settings?.EbKontoDebitoren ?? 0, true);

        public List<SachkontoSimple> ListEbKontoDebitoren
        {
            get => listEbKontoDebitoren;
            set
            {
                if (value != listEbKontoDebitoren)
                {
                    listEbKontoDebitoren = value;
                    OnPropertyChanged("ListEbKontoDebitoren");
                    OnPropertyChanged("EbKontoDebitorenReadOnly");
                }
            }
        }

        public bool EbKontoDebitorenReadOnly => (ListEbKontoDebitoren?.Count ?? 0) <= 1;

        /// <summary>
        /// Works like EbKontoSachkontenNr, but against the creditor list and
        /// Settings.EbKontoKreditoren.
        /// </summary>
        public string EbKontoKreditorenNr
        {
            get => GetDisplayKonto(ListEbKontoKreditoren, Settings?.EbKontoKreditoren ?? 0, false);
            set
            {
                if (Settings is null || ListEbKontoKreditoren is null)
                    return;
                if (value != EbKontoKreditorenNr)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        Settings.EbKontoKreditoren = 0;
                    }
                    else
                    {
                        var x = ListEbKontoKreditoren.FirstOrDefault(x => x.DisplayNummer == value);
                        if (x is not null)
                            Settings.EbKontoKreditoren = x.Id;
                    }
                }
            }
        }
        public string EbKontoKreditorenBez => GetDisplayKonto(ListEbKontoKreditoren, Settings?.EbKontoKreditoren ?? 0, true);

        public List<SachkontoSimple> ListEbKontoKreditoren
        {
            get => listEbKontoKreditoren;
            set
            {
                if (value != listEbKontoKreditoren)
                {
                    listEbKontoKreditoren = value;
                    OnPropertyChanged("ListEbKontoKreditoren");
                    OnPropertyChanged("EbKontoKreditorenReadOnly");
                }
            }
        }
        public bool EbKontoKreditorenReadOnly => (ListEbKontoKreditoren?.Count ?? 0) <= 1;

        /// <summary>
        /// Throws InvalidOperationException on a second call. IsInitialized becomes true before
        /// loading finishes, so callers must watch IsBusy and the list properties for completion.
        /// </summary>
        public void Initialize(FibuJahreswechselBaseManagement management)
        {

            if (IsInitialized)
                throw new InvalidOperationException("Wurde schon initialisiert");

            this.management = management ?? throw new ArgumentNullException(nameof(management));
            this.management.StatusChanged += management_StatusChanged;

            // A fresh settings object is created here and shared with every SelectableKonten made
            // during loading.
            settings = new FibuJahreswechselSettings();
            settings.PropertyChanged += settings_PropertyChanged;

            IsInitialized = true;

            // The task is not awaited; InitializeLoading catches and reports its own exceptions.
            Task.Factory.StartNew(() => InitializeLoading());
        }

        /// <summary>
        /// Runs on a worker thread and sets the bound properties from there; IsBusy brackets the
        /// whole load.
        /// </summary>
        private void InitializeLoading()
        {
            try
            {
                IsBusy = true;
                if (!this.management.LoadJahreswechselInfos(out Wirtschaftsjahr wjCurrent, out Wirtschaftsjahr wjNext,
                    out var bilanzkonten, out var ebKontoSachkonten, out var ebKontoDebitoren, out var ebKontoKreditoren,
                    out var stammdatenChangedExcludedNextWj, out string messageFehler))
                {
                    // The loader's flag is merged even when loading fails.
                    StammdatenChangedExcludedNextWj |= stammdatenChangedExcludedNextWj;

                    // A failed load closes the dialog with DialogResult false, as does an exception
                    // below.
                    window.MsgBox(messageFehler, (x) => CloseInternal(false), "Fehler", button: MbButtons.Ok, captionButtonDefault: MbButtons.Ok, icon: MbIcons.Warning);
                    return;
                }
                StammdatenChangedExcludedNextWj |= stammdatenChangedExcludedNextWj;


                settings.CurrentWirtschaftsjahr = wjCurrent;
                settings.NextWirtschaftsjahr = wjNext;


                // The dictionary keys are copied to a list so they can be sorted; each key's value
                // is that account's starting tick.
                var listKonten = new List<SachkontoSimple>(bilanzkonten.Keys);
                SortKonten(listKonten);

                // Creating each row writes its starting tick into settings.SachkontenJahreswechsel
                // through the Selected setter.
                ListBilanzkonten = new ObservableCollection<SelectableKonten>(
                        listKonten.Select(x => new SelectableKonten(settings, x, bilanzkonten[x]))
                    );

                SortKonten(ebKontoSachkonten);
                ListEbKontoSachkonten = ebKontoSachkonten;

                SortKonten(ebKontoDebitoren);
                ListEbKontoDebitoren = ebKontoDebitoren;

                SortKonten(ebKontoKreditoren);
                ListEbKontoKreditoren = ebKontoKreditoren;

                // Preselects the first account of each sorted list; an empty list stores 0, which
                // displays as an empty string.
                Settings.EbKontoSachkonten = ListEbKontoSachkonten.FirstOrDefault()?.Id ?? 0;
                Settings.EbKontoDebitoren = ListEbKontoDebitoren.FirstOrDefault()?.Id ?? 0;
                Settings.EbKontoKreditoren = ListEbKontoKreditoren.FirstOrDefault()?.Id ?? 0;
            }
            catch (Exception ex)
            {
                window.MsgBox(ex, (x) => CloseInternal(false), false);
            }
            finally
            {
                IsBusy = false;
            }
        }



        /// <summary>
        /// Sorts the list in place with TextNumberComparable ordering. The dictionary caches one
        /// comparable per display number, matched case-insensitively, so each number is parsed once
        /// per sort rather than on every comparison.
        /// </summary>
        private static void SortKonten(List<SachkontoSimple> l)
        {
            Dictionary<string, TextNumberComparable> nrsComparer = new Dictionary<string, TextNumberComparable>(StringComparer.OrdinalIgnoreCase);
            l.Sort((x, y) =>
            {
                if (!nrsComparer.TryGetValue(x.DisplayNummer, out TextNumberComparable comparerX))
                {
                    comparerX = new TextNumberComparable(x.DisplayNummer);
                    nrsComparer.Add(x.DisplayNummer, comparerX);
                }
                if (!nrsComparer.TryGetValue(y.DisplayNummer, out TextNumberComparable comparerY))
                {
                    comparerY = new TextNumberComparable(y.DisplayNummer);
                    nrsComparer.Add(y.DisplayNummer, comparerY);
                }
                return comparerX.CompareTo(comparerY);
            });
        }

        /// <summary>
        /// Returns empty for id 0. If the list is null or lacks the id, it returns a marker: for id
        /// 42 that is "!!! 42 !!!". Otherwise it returns the display number, or the Fibu
        /// description when bezeichnung is true.
        /// </summary>
        private static string GetDisplayKonto(List<SachkontoSimple> list, long id, bool bezeichnung)
        {
            if (id == 0)
                return string.Empty;
            var x = list?.FirstOrDefault(x => x.Id == id);
            if (x is null)
                return $"!!! {id} !!!";
            if (!bezeichnung)
                return x.DisplayNummer;
            return x.BezeichnungFibu;
        }

        /// <summary>
        /// Refuses to start while loading or processing is still running.
        /// </summary>
        public void DoJahreswechsel()
        {
            if (IsBusy)
            {
                window.MsgBox("Der Jahreswechsel ist noch am Laden/Verarbeitung, bitte warten Sie bis dies abgeschlossen ist.", (x) => { }, button: MbButtons.Ok, captionButtonDefault: MbButtons.Ok, icon: MbIcons.Info);
                return;
            }

            // When no tick differs from its starting value, a plain Yes/No question is enough,
            // with No as the default; Yes runs the change on a background task.
            if (!ListBilanzkonten.Any(x => x.Selected != x.SelectedOriginal))
            {
                window.MsgBox("Möchten Sie den Jahreswechsel starten?", (button) =>
                {
                    if (button == MbButtons.Yes)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            DoJahreswechselInternal(false);
                        });
                    }
                }, "Jahreswechsel starten?",
                button: MbButtons.YesNo, captionButtonDefault: MbButtons.No, icon: MbIcons.Question);
            }
            else
            {
                // With changed ticks, the user chooses between running with the changed selection
                // saved for the next change, running without saving it, or cancelling.
                var button1 = new MessageBoxButton(MbButtons.Yes, "Jahreswechsel starten", (x) =>
                {
                    DoJahreswechselInternal(true);
                }, "ausgewählte Konten für nächsten Jahreswechsel speichern", false);
                var button2 = new MessageBoxButton(MbButtons.Yes, "Jahreswechsel starten", (x) =>
                {
                    DoJahreswechselInternal(false);
                }, "ohne Speicherung der ausgewählte Konten", false);
                var button3 = new MessageBoxButton(MbButtons.No, "Keinen Jahreswechsel durchführen", (x) =>
                {
                }, null, false);
                window.MsgBox("Möchten Sie den Jahreswechsel starten?", "Jahreswechsel starten?",
                    MbIcons.Question, null, button1, button2, button3);
            }
        }

        /// <summary>
        /// Raises IsBusy for the whole run. If management reports failure, its message is shown and
        /// the dialog stays open.
        /// </summary>
        private void DoJahreswechselInternal(bool saveHaken)
        {
            IsBusy = true;
            try
            {
                if (!management.DoJahreswechsel(settings, out string messageFehlerOrHinweis))
                {
                    window.MsgBox(messageFehlerOrHinweis, (x) => { }, "Jahreswechsel", button: MbButtons.Ok, captionButtonDefault: MbButtons.Ok, icon: MbIcons.Warning);
                    return;
                }

                // Recorded on management only after a successful run.
                management.NextWirtschaftsjahrId = settings.NextWirtschaftsjahr.Id;

                if (saveHaken)
                {
                    try
                    {
                        // Collects only rows whose tick changed. Grouping by account id makes the
                        // dictionary keys unique, and each id keeps the first row's tick.
                        var kontenWithHaken = ListBilanzkonten.Where(x => x.Selected != x.SelectedOriginal)
                        .GroupBy(x => x.Konto.Id, x => x.Selected)
                        .ToDictionary(x => x.Key, x => x.First());

                        // The flag is set only when there is something to save.
                        if (kontenWithHaken.Count > 0)
                        {
                            StammdatenChangedExcludedNextWj = true;
                            management.SaveJahreswechselKontenSelection(settings.NextWirtschaftsjahr.MandantId, settings.NextWirtschaftsjahr.Beginndatum, kontenWithHaken);
                        }
                    }
                    catch (Exception ex)
                    {
                        window.MsgBox(ex);
                    }
                }

                // Closing with true tells the caller the change was carried out.
                window.MsgBox("Der Jahreswechsel wurde durchgeführt.", (button) => CloseInternal(true), "Jahreswechsel durchgeführt", button: MbButtons.Ok, captionButtonDefault: MbButtons.Ok, icon: MbIcons.Info);
            }
            catch (Exception ex)
            {
                window.MsgBox(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sets DialogResult before closing so the caller can read the outcome.
        /// </summary>
        private void CloseInternal(bool jahreswechselIsDone)
        {
            window.DialogResult = jahreswechselIsDone;
            window.Close();
        }

        /// <summary>
        /// Guards on CanShowHelp, which is false before Initialize and after Dispose.
        /// </summary>
        private void ShowHelp()
        {
            if (CanShowHelp)
                management?.ShowHelp();
        }

        /// <summary>
        /// Each row's setter adds or removes its account id in the shared settings set and raises
        /// its own Selected change.
        /// </summary>
        public void SelectAllBilanzkonten(bool select)
        {
            foreach (SelectableKonten x in ListBilanzkonten)
            {
                x.Selected = select;
            }
        }


        #region Event-Handling...

        /// <summary>
        /// Maps each EB id setting to the number and description properties derived from it, so
        /// bound fields refresh after any write to Settings.
        /// </summary>
        private void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "EbKontoSachkonten":
                    OnPropertyChanged("EbKontoSachkontenNr");
                    OnPropertyChanged("EbKontoSachkontenBez");
                    break;
                case "EbKontoDebitoren":
                    OnPropertyChanged("EbKontoDebitorenNr");
                    OnPropertyChanged("EbKontoDebitorenBez");
                    break;
                case "EbKontoKreditoren":
                    OnPropertyChanged("EbKontoKreditorenNr");
                    OnPropertyChanged("EbKontoKreditorenBez");
                    break;
            }
        }

        /// <summary>
        /// Forwards management's progress text to the busy display.
        /// </summary>
        private void management_StatusChanged(object sender, StatusChangedEventArgs e)
        {
            BusyText = e.StatusText;
        }

        #endregion


        #region Commands

        public ICommand ShowHelpCommand { get; }
        public ICommand DoJahreswechselCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }

        public ICommand SelectAllBilanzkontenCommand { get; private set; }
        public ICommand DeSelectAllBilanzkontenCommand { get; private set; }
        #endregion

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region IDisposable Member

        /// <summary>
        /// Does nothing if Initialize was never called. Afterwards Settings is null and CanShowHelp
        /// is false.
        /// </summary>
        public void Dispose()
        {
            if (!IsInitialized)
                return;

            if (management != null)
            {
                management.StatusChanged -= management_StatusChanged;
                management = null;
            }

            if (settings != null)
            {
                settings.PropertyChanged -= settings_PropertyChanged;
                settings = null;
            }
        }

        #endregion


        /// <summary>
        /// A row for one balance account. It has no selection field of its own: Selected is
        /// membership of the account id in settings.SachkontenJahreswechsel, so rows for the same
        /// id share one state.
        /// </summary>
        public class SelectableKonten : INotifyPropertyChanged
        {
            private FibuJahreswechselSettings settings;
            private SachkontoSimple konto;

            public SelectableKonten(FibuJahreswechselSettings settings, SachkontoSimple konto, bool selected)
            {
                this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
                this.konto = konto ?? throw new ArgumentNullException(nameof(konto));
                Selected = selected;
                // Taken once at construction; DoJahreswechsel and DoJahreswechselInternal compare
                // against it to find changed ticks.
                SelectedOriginal = selected;
            }

            public bool Selected
            {
                get
                {
                    return settings.SachkontenJahreswechsel.Contains(konto.Id);
                }
                set
                {
                    // Compares with the current membership, so setting the same value neither
                    // changes the set nor raises an event.
                    if (value != Selected)
                    {
                        if (value)
                            settings.SachkontenJahreswechsel.Add(konto.Id);
                        else
                            settings.SachkontenJahreswechsel.Remove(konto.Id);

                        OnPropertyChanged("Selected");
                    }
                }
            }

            /// <summary>
            /// Read-only after construction; a later change to Selected never updates it.
            /// </summary>
            internal bool SelectedOriginal { get; }

            internal SachkontoSimple Konto => konto;

            public string DisplayNummer => konto.DisplayNummer;

            public string BezeichnungFibu => konto.BezeichnungFibu;

            #region INotifyPropertyChanged Member

            public event PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged(string propertyName)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }
    }
}
