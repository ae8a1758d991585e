/*
 * Shows one Saldenverprobung, assigned through Verprobung, as bindable totals, account lists and
 * booking lists, with the window itself as DataContext. The window never computes or loads data
 * itself: refresh, a new cut-off date typed in, any checkbox toggle and the HB/SB buttons all
 * raise LoadSaldenverprobung with mandant, Wirtschaftsjahr, Typ and Stichtag, and whichever
 * handler is attached supplies a new Verprobung. Setting Verprobung or FilterOPOS calls
 * RaiseValuePropertyChangeds, so every binding re-reads its value. Account lists go through
 * GetKontenList, which applies the OPOS filter and caches filtered collections per filter and
 * source list. Busy flags are reference counters rather than plain booleans.
 */
using Vallalia.BusinessObjects;
using Vallalia.Common.Ui.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Common.Ui;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Interaction logic for <see cref="SaldenverprobungWindow"/>
    /// </summary>
    public sealed partial class SaldenverprobungWindow : WindowBaseExt, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Verprobung; null means nothing is shown, and every value property then
        /// returns null.
        /// </summary>
        private Saldenverprobung verprobung;
        /// <summary>
        /// Starts as None, the enum's first value, so a fresh window shows unfiltered lists.
        /// </summary>
        private OposFilterTypes filterOPOS;

        /// <summary>
        /// Busy counters: setting the matching IsBusy property to true adds one, setting it to
        /// false removes one, and the flag reads true while the count is above zero, so overlapping
        /// operations keep the indicator on until the last one ends.
        /// </summary>
        private int isBusySaldenSachkonten;
        private int isBusyOposSachkonten;

        private int isBusySaldenSachkontenKasse;
        private int isBusySaldenSachkontenBank;
        private int isBusySaldenSachkontenInterim;
        private int isBusySummeSachkontenGeldkonten;

        private int isBusySaldenSachkontenSammelkontoDebitoren;
        private int isBusySaldenPersonenkontenDebitoren;
        private int isBusyDifferenzKontenDebitoren;
        private int isBusyOposDebitoren;

        private int isBusySaldenSachkontenSammelkontoKreditoren;
        private int isBusySaldenPersonenkontenKreditoren;
        private int isBusyDifferenzKontenKreditoren;
        private int isBusyOposKreditoren;
        private int isBusyBuchungenUngleich0;

        /// <summary>
        /// Cache of filtered lists, keyed first by filter and then by the source List instance;
        /// List does not override Equals, so the inner lookup matches by reference. Entries are
        /// only added while the filter is not None, and every filter change clears the cache, so it
        /// is always empty while FilterOPOS is None.
        /// </summary>
        private readonly Dictionary<OposFilterTypes, Dictionary<List<SaldenverprobungKonto>, ObservableCollection<SaldenverprobungKonto>>> cachedFilterOPOS = new Dictionary<OposFilterTypes, Dictionary<List<SaldenverprobungKonto>, ObservableCollection<SaldenverprobungKonto>>>();

        /// <summary>
        /// occurs, wenn die Saldenverprobung geladen werden soll
        /// </summary>
        internal event EventHandler<LoadSaldenverprobungEventArgs> LoadSaldenverprobung;

        /// <summary>
        /// EventArgs für <see cref="LoadSaldenverprobung"/>
        /// </summary>
        internal class LoadSaldenverprobungEventArgs : EventArgs
        {
            /// <summary>
            /// Ctor
            /// </summary>
            internal LoadSaldenverprobungEventArgs(long mandantId, Stammdaten.Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ, DateTime stichtag)
            {
                // The four values are fixed at construction; a load request never changes after it
                // is raised.
                MandantId = mandantId;
                Wirtschaftsjahr = wirtschaftsjahr;
                Typ = typ;
                Stichtag = stichtag;
            }

            /// <summary>
            /// Mandant
            /// </summary>
            public long MandantId { get; }

            /// <summary>
            /// WJ
            /// </summary>
            public Stammdaten.Wirtschaftsjahr Wirtschaftsjahr { get; }

            /// <summary>
            /// Saldenverprobung-Typ
            /// </summary>
            public BuchungBilanzTypen Typ { get; }

            /// <summary>
            /// Stichtag
            /// </summary>
            public DateTime Stichtag { get; }
        }

        /// <summary>
        /// Filter-Optionen für OPOS
        /// </summary>
        public enum OposFilterTypes
        {
            /// <summary>
            /// Each filter value carries a Description text; FilterOPOSList lists all three values
            /// in declaration order.
            /// </summary>
            [System.ComponentModel.Description("Kein Filter")]
            None,
            [System.ComponentModel.Description("OPOS ungleich Saldo")]
            OposUngleichSaldo,
            [System.ComponentModel.Description("Saldo ohne OPOS")]
            SaldoOhneOpos
        }

        internal SaldenverprobungWindow(bool canShowHelp)
        {
            // InitializeComponent must run first so named controls such as stichtagTextBox and
            // bilanzAuswahlGrid exist before the Verprobung setter touches them.
            InitializeComponent();
            // Bindings in the XAML resolve against the window's own properties, which is why the
            // window implements INotifyPropertyChanged itself.
            DataContext = this;
            this.CanShowHelp = canShowHelp;
            // CanShowHelp is checked again when the command executes, so the command only raises
            // ShowHelpSaldenverprobung when help is enabled for this window.
            this.ShowHelpCommand = new DelegateCommand(param =>
                {
                    if (CanShowHelp)
                    {
                        OnShowHelpSaldenverprobung(EventArgs.Empty);
                    }
                }, null);
        }

        /// <summary> occurs, when help should be shown </summary>
        internal event EventHandler<EventArgs> ShowHelpSaldenverprobung;

        /// <summary> gets, whether help could be shown </summary>
        public bool CanShowHelp { get; }
        /// <summary> gets help command </summary>
        public System.Windows.Input.ICommand ShowHelpCommand { get; }
        /// <summary> invokes <see cref="ShowHelpSaldenverprobung"/> </summary>
        private void OnShowHelpSaldenverprobung(EventArgs e)
        {
            // With no subscriber attached this does nothing.
            this.ShowHelpSaldenverprobung?.Invoke(this, e);
        }

        /// <summary>
        /// Saldenverprobung
        /// </summary>
        public Saldenverprobung Verprobung
        {
            get
            {
                return this.verprobung;
            }
            set
            {
                // Assigning the current value again does nothing, which means no colour reset, no
                // filter reset and no notifications.
                if (this.verprobung != value)
                {
                    this.verprobung = value;
                    // The title shows the mandant number and the Stichtag, so it must be refreshed
                    // whenever the object changes, including when it becomes null.
                    this.OnPropertyChanged(nameof(WindowTitle));
                    if (this.verprobung == null)
                    {
                        // A null value resets the colours and clears the date box, but the
                        // Bilanzauswahl grid keeps whatever visibility it had before.
                        this.ValueBackground = Brushes.White;
                        this.ValueForeground = Brushes.Black;
                        this.stichtagTextBox.Text = string.Empty;
                    }
                    else
                    {
                        // The type-dependent colour is copied channel by channel into a WPF
                        // SolidColorBrush, so each balance type gets its own value background.
                        var color = BuchungUtils.GetTypBackColor(this.verprobung.Typ);
                        this.ValueBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
                        this.ValueForeground = Brushes.Black;
                        this.stichtagTextBox.Text = this.Verprobung.Stichtag.ToString("dd.MM.yyyy");
                        // The Bilanz selection grid is shown only when the type is still
                        // Undefiniert, letting the user choose Handelsbilanz or Steuerbilanz
                        // through the two buttons.
                        this.VisibleBilanzauswahl = this.Verprobung.Typ == BuchungBilanzTypen.Undefiniert;
                    }
                    this.OnPropertyChanged(nameof(this.ValueBackground));
                    this.OnPropertyChanged(nameof(this.ValueForeground));
                    // Every new object starts unfiltered. If the filter was already None, this
                    // line does nothing; if it was not, the cache is cleared and the notifications
                    // are raised twice, which is harmless.
                    this.FilterOPOS = OposFilterTypes.None;
                    this.RaiseValuePropertyChangeds();

                    // UpdateLayout applies the just-changed visibility before Focus is called,
                    // because a collapsed element cannot take focus; the null check covers a
                    // button that does not exist yet.
                    if (this.VisibleBilanzauswahl && this.bilanzHbButton != null)
                    {
                        this.UpdateLayout();
                        this.bilanzHbButton.Focus();
                    }
                }
            }
        }

        public string WindowTitle
        {
            // With no Verprobung both placeholders format as empty, giving "Saldenverprobung M:
            // per ".
            get { return string.Format("Saldenverprobung M:{0} per {1:dd.MM.yyyy}", this.Verprobung?.MandantNummer, this.Verprobung?.Stichtag); }
        }
        /// <summary>
        /// These read true only when IsChecked is exactly true, so an indeterminate (null) state or
        /// a missing checkbox counts as false. The load event arguments carry none of these
        /// options; they are exposed only through these properties.
        /// </summary>
        internal bool LautBelegdatum { get { return this.lautBelegdatumCheckBox?.IsChecked == true; } }
        internal bool MitKonten { get { return this.mitKontenCheckBox?.IsChecked == true; } }
        internal bool MitBuchungenUngleich0 { get { return this.mitBuchungenUngleich0CheckBox?.IsChecked == true; } }
        /// <summary>
        /// Visible toggles between Visible and Collapsed, so the hidden grid takes no layout space.
        /// If the grid does not exist yet, the setter does nothing and the getter returns false.
        /// </summary>
        private bool VisibleBilanzauswahl
        {
            get { return this.bilanzAuswahlGrid?.Visibility == Visibility.Visible; }
            set
            {
                if (this.bilanzAuswahlGrid != null)
                {
                    this.bilanzAuswahlGrid.Visibility = (value ? Visibility.Visible : Visibility.Collapsed);
                }
            }
        }

        /// <summary>
        /// Both brushes are set only in the Verprobung setter, which raises their change
        /// notifications by hand because these auto-properties raise none.
        /// </summary>
        public Brush ValueBackground { get; private set; }
        public Brush ValueForeground { get; private set; }

        /// <summary>
        /// SaldenverprobungOposFilterList
        /// </summary>
        public ReadOnlyCollection<OposFilterTypes> FilterOPOSList { get; } = new ReadOnlyCollection<OposFilterTypes>(Enum.GetValues(typeof(OposFilterTypes)).OfType<OposFilterTypes>().ToList());

        /// <summary>
        /// SaldenverprobungOposFilter
        /// </summary>
        public OposFilterTypes FilterOPOS
        {
            get
            {
                return this.filterOPOS;
            }
            set
            {
                // Clearing the cache drops the lists built for the old filter, and the full
                // notification makes every list getter rebuild under the new filter.
                if (this.filterOPOS != value)
                {
                    this.filterOPOS = value;
                    this.cachedFilterOPOS.Clear();
                    this.OnPropertyChanged(nameof(this.FilterOPOS));
                    this.RaiseValuePropertyChangeds();
                }
            }
        }

        /// <summary>
        /// ErrorsLoadingCalculation
        /// </summary>
        public List<KeyValuePair<string, string>> ErrorsLoadingCalculation
        {
            get
            {
                // Returns null rather than an empty list when there are no errors, so a binding
                // can treat null as "nothing to show".
                if (this.Verprobung == null || this.Verprobung.ErrorsLoadingCalculation.Count == 0)
                {
                    return null;
                }
                // ToList hands the binding a snapshot, so later changes to the Verprobung's own
                // list are not seen until the next notification.
                return this.Verprobung.ErrorsLoadingCalculation.ToList(); // copy of list
            }
        }

        /// <summary>
        /// IsBusySaldenSachkonten
        /// </summary>
        public bool IsBusySaldenSachkonten
        {
            get
            {
                return this.isBusySaldenSachkonten > 0;
            }
            set
            {
                // A false while the count is zero is ignored, so the counter never goes negative
                // and no notification is raised. Example: true, true, false leaves 1 (still busy);
                // a further false gives 0 (idle); another false is ignored. The same rule holds
                // for every IsBusy property below.
                if (value || this.isBusySaldenSachkonten > 0)
                {
                    this.isBusySaldenSachkonten += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusySaldenSachkonten));
                }
            }
        }
        /// <summary>
        /// IsBusyOposSachkonten
        /// </summary>
        public bool IsBusyOposSachkonten
        {
            get
            {
                return this.isBusyOposSachkonten > 0;
            }
            set
            {
                if (value || this.isBusyOposSachkonten > 0)
                {
                    this.isBusyOposSachkonten += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusyOposSachkonten));
                }
            }
        }


        public bool IsBusySaldenSachkontenKasse
        {
            get
            {
                return this.isBusySaldenSachkontenKasse > 0;
            }
            set
            {
                if (value || this.isBusySaldenSachkontenKasse > 0)
                {
                    this.isBusySaldenSachkontenKasse += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(IsBusySaldenSachkontenKasse));
                }
            }
        }
        public bool IsBusySaldenSachkontenBank
        {
            get
            {
                return this.isBusySaldenSachkontenBank > 0;
            }
            set
            {
                if (value || this.isBusySaldenSachkontenBank > 0)
                {
                    this.isBusySaldenSachkontenBank += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusySaldenSachkontenBank));
                }
            }
        }
        public bool IsBusySaldenSachkontenInterim
        {
            get
            {
                return this.isBusySaldenSachkontenInterim > 0;
            }
            set
            {
                if (value || this.isBusySaldenSachkontenInterim > 0)
                {
                    this.isBusySaldenSachkontenInterim += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusySaldenSachkontenInterim));
                }
            }
        }
        public bool IsBusySummeSachkontenGeldkonten
        {
            get
            {
                return this.isBusySummeSachkontenGeldkonten > 0;
            }
            set
            {
                if (value || this.isBusySummeSachkontenGeldkonten > 0)
                {
                    this.isBusySummeSachkontenGeldkonten += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusySummeSachkontenGeldkonten));
                }
            }
        }

        /// <summary>
        /// SaldenSachkonten
        /// </summary>
        public decimal? SaldenSachkonten { get { return this.Verprobung?.SaldenSachkonten; } }
        /// <summary>
        /// OposSachkonten
        /// </summary>
        public decimal? OposSachkonten { get { return this.Verprobung?.OposSachkonten; } }

        /// <summary>
        /// SaldenverprobungKontenSachkonten
        /// </summary>
        public ObservableCollection<SaldenverprobungKonto> KontenSachkonten
        {
            get
            {
                // true here means the OPOS filter applies to this list.
                return this.GetKontenList(this.Verprobung?.KontenSachkonten, true);
            }
        }

        /// <summary>
        /// These pass values straight through and yield null while no Verprobung is set.
        /// </summary>
        public decimal? SaldenSachkontenKasse { get { return this.Verprobung?.SaldenSachkontenKasse; } }
        public decimal? SaldenSachkontenBank { get { return this.Verprobung?.SaldenSachkontenBank; } }
        public decimal? SaldenSachkontenInterim { get { return this.Verprobung?.SaldenSachkontenInterim; } }
        public decimal? SummeSachkontenGeldkonten { get { return this.Verprobung?.SummeSachkontenGeldkonten; } }

        /// <summary>
        /// false here means the Kasse, Bank and Interim lists are never filtered by OPOS, whatever
        /// FilterOPOS is set to.
        /// </summary>
        public ObservableCollection<SaldenverprobungKonto> KontenSaldenSachkontenKasse { get { return this.GetKontenList(this.Verprobung?.KontenSaldenSachkontenKasse, false); } }
        public ObservableCollection<SaldenverprobungKonto> KontenSaldenSachkontenBank { get { return this.GetKontenList(this.Verprobung?.KontenSaldenSachkontenBank, false); } }
        public ObservableCollection<SaldenverprobungKonto> KontenSaldenSachkontenInterim { get { return this.GetKontenList(this.Verprobung?.KontenSaldenSachkontenInterim, false); } }


        /// <summary>
        /// IsBusy Debitoren
        /// </summary>
        public bool IsBusySaldenSachkontenSammelkontoDebitoren
        {
            get
            {
                return this.isBusySaldenSachkontenSammelkontoDebitoren > 0;
            }
            set
            {
                if (value || this.isBusySaldenSachkontenSammelkontoDebitoren > 0)
                {
                    this.isBusySaldenSachkontenSammelkontoDebitoren += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusySaldenSachkontenSammelkontoDebitoren));
                }
            }
        }
        /// <summary>
        /// IsBusy Debitoren
        /// </summary>
        public bool IsBusySaldenPersonenkontenDebitoren
        {
            get
            {
                return this.isBusySaldenPersonenkontenDebitoren > 0;
            }
            set
            {
                if (value || this.isBusySaldenPersonenkontenDebitoren > 0)
                {
                    this.isBusySaldenPersonenkontenDebitoren += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusySaldenPersonenkontenDebitoren));
                }
            }
        }
        /// <summary>
        /// IsBusy Debitoren
        /// </summary>
        public bool IsBusyDifferenzKontenDebitoren
        {
            get
            {
                return this.isBusyDifferenzKontenDebitoren > 0;
            }
            set
            {
                if (value || this.isBusyDifferenzKontenDebitoren > 0)
                {
                    this.isBusyDifferenzKontenDebitoren += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusyDifferenzKontenDebitoren));
                }
            }
        }
        /// <summary>
        /// IsBusy Debitoren OPOS
        /// </summary>
        public bool IsBusyOposDebitoren
        {
            get
            {
                return this.isBusyOposDebitoren > 0;
            }
            set
            {
                if (value || this.isBusyOposDebitoren > 0)
                {
                    this.isBusyOposDebitoren += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusyOposDebitoren));
                }
            }
        }

        /// <summary>
        /// SaldenSachkontenSammelkontoDebitoren = Kontensalden Sachkonten SS Debitoren
        /// </summary>
        public decimal? SaldenSachkontenSammelkontoDebitoren { get { return this.Verprobung?.SaldenSachkontenSammelkontoDebitoren; } }
        /// <summary>
        /// SaldenPersonenkontenDebitoren = Kontensalden Debitoren
        /// </summary>
        public decimal? SaldenPersonenkontenDebitoren { get { return this.Verprobung?.SaldenPersonenkontenDebitoren; } }
        /// <summary>
        /// DifferenzKontenDebitoren = Differenz zwischen SS Konten Debitoren und Personenkonten Debitoren
        /// </summary>
        public decimal? DifferenzKontenDebitoren { get { return this.Verprobung?.DifferenzKontenDebitoren; } }
        /// <summary>
        /// OposDebitoren = Kontensalden der Personenkonten der Debitoren
        /// </summary>
        public decimal? OposDebitoren { get { return this.Verprobung?.OposDebitoren; } }

        /// <summary>
        /// SaldenverprobungKontenSachkontenSammelkontoDebitoren
        /// </summary>
        public ObservableCollection<SaldenverprobungKonto> KontenSaldenSachkontenSammelkontoDebitoren
        {
            get
            {
                // false here means the Debitoren collective-account list ignores the OPOS filter.
                return this.GetKontenList(this.Verprobung?.KontenSaldenSachkontenSammelkontoDebitoren, false);
            }
        }
        /// <summary>
        /// SaldenverprobungKontenDebitoren
        /// </summary>
        public ObservableCollection<SaldenverprobungKonto> KontenDebitoren
        {
            get
            {
                // The Debitoren personal-account list is subject to the OPOS filter.
                return this.GetKontenList(this.Verprobung?.KontenDebitoren, true);
            }
        }


        /// <summary>
        /// IsBusy Kreditoren
        /// </summary>
        public bool IsBusySaldenSachkontenSammelkontoKreditoren
        {
            get
            {
                return this.isBusySaldenSachkontenSammelkontoKreditoren > 0;
            }
            set
            {
                if (value || this.isBusySaldenSachkontenSammelkontoKreditoren > 0)
                {
                    this.isBusySaldenSachkontenSammelkontoKreditoren += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusySaldenSachkontenSammelkontoKreditoren));
                }
            }
        }
        /// <summary>
        /// IsBusy Kreditoren
        /// </summary>
        public bool IsBusySaldenPersonenkontenKreditoren
        {
            get
            {
                return this.isBusySaldenPersonenkontenKreditoren > 0;
            }
            set
            {
                if (value || this.isBusySaldenPersonenkontenKreditoren > 0)
                {
                    this.isBusySaldenPersonenkontenKreditoren += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusySaldenPersonenkontenKreditoren));
                }
            }
        }
        /// <summary>
        /// IsBusy Kreditoren
        /// </summary>
        public bool IsBusyDifferenzKontenKreditoren
        {
            get
            {
                return this.isBusyDifferenzKontenKreditoren > 0;
            }
            set
            {
                if (value || this.isBusyDifferenzKontenKreditoren > 0)
                {
                    this.isBusyDifferenzKontenKreditoren += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusyDifferenzKontenKreditoren));
                }
            }
        }
        /// <summary>
        /// IsBusy Kreditoren OPOS
        /// </summary>
        public bool IsBusyOposKreditoren
        {
            get
            {
                return this.isBusyOposKreditoren > 0;
            }
            set
            {
                if (value || this.isBusyOposKreditoren > 0)
                {
                    this.isBusyOposKreditoren += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusyOposKreditoren));
                }
            }
        }

        /// <summary>
        /// SaldenSachkontenSammelkontoKreditoren = Kontensalden Sachkonten SS Kreditoren
        /// </summary>
        public decimal? SaldenSachkontenSammelkontoKreditoren { get { return this.Verprobung?.SaldenSachkontenSammelkontoKreditoren; } }
        /// <summary>
        /// SaldenPersonenkontenKreditoren = Kontensalden Kreditoren
        /// </summary>
        public decimal? SaldenPersonenkontenKreditoren { get { return this.Verprobung?.SaldenPersonenkontenKreditoren; } }
        /// <summary>
        /// DifferenzKontenKreditoren = Differenz zwischen SS Konten Kreditoren und Personenkonten Kreditoren
        /// </summary>
        public decimal? DifferenzKontenKreditoren { get { return this.Verprobung?.DifferenzKontenKreditoren; } }
        /// <summary>
        /// OposKreditoren = Kontensalden der Personenkonten der Kreditoren
        /// </summary>
        public decimal? OposKreditoren { get { return this.Verprobung?.OposKreditoren; } }

        /// <summary>
        /// SaldenverprobungKontenSachkontenSammelkontoKreditoren
        /// </summary>
        public ObservableCollection<SaldenverprobungKonto> KontenSaldenSachkontenSammelkontoKreditoren
        {
            get
            {
                // false here means the Kreditoren collective-account list ignores the OPOS filter.
                return this.GetKontenList(this.Verprobung?.KontenSaldenSachkontenSammelkontoKreditoren, false);
            }
        }
        /// <summary>
        /// SaldenverprobungKonten
        /// </summary>
        public ObservableCollection<SaldenverprobungKonto> KontenKreditoren
        {
            get
            {
                // The Kreditoren personal-account list is subject to the OPOS filter.
                return this.GetKontenList(this.Verprobung?.KontenKreditoren, true);
            }
        }

        /// <summary>
        /// Fixed hint text, shown unless HideOposInfoLeistungsdatum is true.
        /// </summary>
        public string OposInfoLeistungsdatum { get { return "Für die Verprobung mit OPOS bitte Prüfung laut Belegdatum aktivieren.\r\nEs kann sonst zu Abweichungen zwischen den Kontensalden und OPOS Werten kommen."; } }

        /// <summary>
        /// The hint is hidden only when the loaded Verprobung was computed by Belegdatum; with no
        /// Verprobung it reads false, so the hint stays visible.
        /// </summary>
        public bool HideOposInfoLeistungsdatum {  get { return this.Verprobung?.LautBelegdatum == true; } }

        /// <summary>
        /// IsBusy BuchungenUngleich0
        /// </summary>
        public bool IsBusyBuchungenUngleich0
        {
            get
            {
                return this.isBusyBuchungenUngleich0 > 0;
            }
            set
            {
                if (value || this.isBusyBuchungenUngleich0 > 0)
                {
                    this.isBusyBuchungenUngleich0 += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusyBuchungenUngleich0));
                }
            }
        }

        /// <summary>
        /// BuchungenUngleich0
        /// </summary>
        public List<SaldenverprobungBuchung> BuchungenUngleich0
        {
            get
            {
                // Unlike ErrorsLoadingCalculation, this returns the Verprobung's own list without
                // copying it.
                return this.Verprobung?.BuchungenUngleich0;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Clearing Verprobung after closing runs the setter's null branch, resetting colours,
            // the date text and every bound value, and drops the reference to the loaded data.
            base.OnClosed(e);
            this.Verprobung = null;
        }

        private void window_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape anywhere in the window closes it, just like the cancel button.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Raises a notification for every property derived from Verprobung, so all bindings
        /// re-read at once. Each unfiltered list getter builds a new ObservableCollection per read,
        /// so every call hands the bindings fresh instances. WindowTitle, FilterOPOS and the IsBusy
        /// flags are not included here.
        /// </summary>
        public void RaiseValuePropertyChangeds()
        {
            this.OnPropertyChanged(nameof(this.ErrorsLoadingCalculation));

            this.OnPropertyChanged(nameof(this.SaldenSachkonten));
            this.OnPropertyChanged(nameof(this.OposSachkonten));
            this.OnPropertyChanged(nameof(this.KontenSachkonten));

            this.OnPropertyChanged(nameof(this.SaldenSachkontenKasse));
            this.OnPropertyChanged(nameof(this.SaldenSachkontenBank));
            this.OnPropertyChanged(nameof(this.SaldenSachkontenInterim));
            this.OnPropertyChanged(nameof(this.SummeSachkontenGeldkonten));
            this.OnPropertyChanged(nameof(this.KontenSaldenSachkontenKasse));
            this.OnPropertyChanged(nameof(this.KontenSaldenSachkontenBank));
            this.OnPropertyChanged(nameof(this.KontenSaldenSachkontenInterim));

            this.OnPropertyChanged(nameof(this.SaldenSachkontenSammelkontoDebitoren));
            this.OnPropertyChanged(nameof(this.SaldenPersonenkontenDebitoren));
            this.OnPropertyChanged(nameof(this.DifferenzKontenDebitoren));
            this.OnPropertyChanged(nameof(this.OposDebitoren));
            this.OnPropertyChanged(nameof(this.KontenSaldenSachkontenSammelkontoDebitoren));
            this.OnPropertyChanged(nameof(this.KontenDebitoren));

            this.OnPropertyChanged(nameof(this.SaldenSachkontenSammelkontoKreditoren));
            this.OnPropertyChanged(nameof(this.SaldenPersonenkontenKreditoren));
            this.OnPropertyChanged(nameof(this.DifferenzKontenKreditoren));
            this.OnPropertyChanged(nameof(this.OposKreditoren));
            this.OnPropertyChanged(nameof(this.KontenSaldenSachkontenSammelkontoKreditoren));
            this.OnPropertyChanged(nameof(this.KontenKreditoren));

            this.OnPropertyChanged(nameof(this.HideOposInfoLeistungsdatum));
            this.OnPropertyChanged(nameof(this.BuchungenUngleich0));
        }

        /// <summary>
        /// Builds the collection a list property binds to. Unfiltered requests get a new copy on
        /// every call, while filtered requests are served from cachedFilterOPOS, so repeated reads
        /// under the same filter return the same instance.
        /// </summary>
        private ObservableCollection<SaldenverprobungKonto> GetKontenList(List<SaldenverprobungKonto> listCheck, bool checkOposFilter)
        {
            // A missing source list, for example while Verprobung is null, yields null rather than
            // an empty collection.
            if (listCheck == null)
            {
                return null;
            }

            // No filter, or a list that is not filterable, gives a plain copy of the full source
            // list, and nothing is cached.
            if (this.FilterOPOS == OposFilterTypes.None || !checkOposFilter)
            {
                return new ObservableCollection<SaldenverprobungKonto>(listCheck);
            }
            else
            {
                // The lock makes the check-then-add sequence on the cache atomic for callers that
                // lock the same dictionary.
                lock (this.cachedFilterOPOS)
                {
                    if (!this.cachedFilterOPOS.TryGetValue(this.FilterOPOS, out var cachedList))
                    {
                        // The inner dictionary for a filter is created on first use and stored
                        // before lookup, so later calls with the same filter find it.
                        this.cachedFilterOPOS.Add(this.FilterOPOS, cachedList = new Dictionary<List<SaldenverprobungKonto>, ObservableCollection<SaldenverprobungKonto>>());
                    }
                    if (cachedList.TryGetValue(listCheck, out var result))
                    {
                        // A cache hit returns the collection built earlier for this filter and
                        // this source list instance.
                        return result;
                    }

                    switch (this.FilterOPOS)
                    {
                        case OposFilterTypes.OposUngleichSaldo:
                            // Null values count as 0. Accounts with open items that differ from
                            // the balance are kept: Saldo 100, Opos 80 is kept; Saldo 100, Opos
                            // 100 is dropped; Opos 0 or null is dropped whatever the Saldo.
                            result = new ObservableCollection<SaldenverprobungKonto>(listCheck.Where(x => x.Opos.GetValueOrDefault() != 0 && x.Saldo.GetValueOrDefault() != x.Opos.GetValueOrDefault()).ToList());
                            break;
                        case OposFilterTypes.SaldoOhneOpos:
                            // Null values count as 0. Accounts with a balance but no open items
                            // are kept: Saldo 50, Opos null is kept; Saldo 0 is dropped; any
                            // non-zero Opos is dropped.
                            result = new ObservableCollection<SaldenverprobungKonto>(listCheck.Where(x => x.Saldo.GetValueOrDefault() != 0 && x.Opos.GetValueOrDefault() == 0).ToList());
                            break;
                    }
                    // None never gets here, so the two cases above cover every value that reaches
                    // the switch, and result is always set before it is cached.
                    cachedList.Add(listCheck, result);
                    return result;
                }
            }
        }

        private void refreshButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Without a loaded Verprobung there are no parameters to reload with, so the click is
            // ignored.
            if (this.Verprobung == null) { return; }
            // Refresh re-requests the current mandant, Wirtschaftsjahr, Typ and Stichtag
            // unchanged.
            this.OnLoadSaldenverprobung(new LoadSaldenverprobungEventArgs(this.Verprobung.MandantId, this.Verprobung.Wirtschaftsjahr, this.Verprobung.Typ, this.Verprobung.Stichtag));
        }

        private void stichtagTextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The Wirtschaftsjahr is needed to check the entered date range, so without it typing
            // does nothing.
            if (this.Verprobung?.Wirtschaftsjahr == null) { return; }
            if (e.Key == Key.Return)
            {
                // Accepts dotted and undotted forms with two- or four-digit years; a null provider
                // means the current culture is used. Example: "310322" matches ddMMyy and parses
                // as 31.03.2022, and "31.03.2022" matches dd.MM.yyyy.
                if (!DateTime.TryParseExact(this.stichtagTextBox.Text, new[] { "dd.MM.yy", "dd.MM.yyyy", "ddMMyy", "ddMMyyyy" }, null, System.Globalization.DateTimeStyles.None, out var selectedStichtag))
                {
                    // Unparsable input is not rejected; it triggers a reload with the existing
                    // Stichtag instead.
                    this.OnLoadSaldenverprobung(new LoadSaldenverprobungEventArgs(this.Verprobung.MandantId, this.Verprobung.Wirtschaftsjahr, this.Verprobung.Typ, this.Verprobung.Stichtag));
                }
                else if (selectedStichtag < this.Verprobung.Wirtschaftsjahr.Beginndatum || selectedStichtag > this.Verprobung.Wirtschaftsjahr.Endedatum)
                {
                    // A date before Beginndatum or after Endedatum of the Wirtschaftsjahr falls
                    // back to the existing Stichtag. Both boundaries count as inside the range.
                    this.OnLoadSaldenverprobung(new LoadSaldenverprobungEventArgs(this.Verprobung.MandantId, this.Verprobung.Wirtschaftsjahr, this.Verprobung.Typ, this.Verprobung.Stichtag));
                }
                else
                {
                    // Only a parsed date inside the Wirtschaftsjahr becomes the new Stichtag of
                    // the load request.
                    this.OnLoadSaldenverprobung(new LoadSaldenverprobungEventArgs(this.Verprobung.MandantId, this.Verprobung.Wirtschaftsjahr, this.Verprobung.Typ, selectedStichtag));
                }
            }
        }

        private void lautBelegdatumCheckBox_CheckedUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Every option toggle reloads with unchanged parameters; the new checkbox state
            // reaches the loader only through LautBelegdatum.
            if (this.Verprobung == null) { return; }
            this.OnLoadSaldenverprobung(new LoadSaldenverprobungEventArgs(this.Verprobung.MandantId, this.Verprobung.Wirtschaftsjahr, this.Verprobung.Typ, this.Verprobung.Stichtag));
        }

        private void mitKontenCheckBox_CheckedUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same reload pattern; the new option is readable through MitKonten.
            if (this.Verprobung == null) { return; }
            this.OnLoadSaldenverprobung(new LoadSaldenverprobungEventArgs(this.Verprobung.MandantId, this.Verprobung.Wirtschaftsjahr, this.Verprobung.Typ, this.Verprobung.Stichtag));
        }
        private void mitBuchungenUngleich0CheckBox_CheckedUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same reload pattern; the new option is readable through MitBuchungenUngleich0.
            if (this.Verprobung == null) { return; }
            this.OnLoadSaldenverprobung(new LoadSaldenverprobungEventArgs(this.Verprobung.MandantId, this.Verprobung.Wirtschaftsjahr, this.Verprobung.Typ, this.Verprobung.Stichtag));
        }

        private void bilanzHbButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.Verprobung == null) { return; }
            // Keeps mandant, Wirtschaftsjahr and Stichtag but replaces the type with
            // Handelsbilanz, resolving an Undefiniert type.
            this.OnLoadSaldenverprobung(new LoadSaldenverprobungEventArgs(this.Verprobung.MandantId, this.Verprobung.Wirtschaftsjahr, BuchungBilanzTypen.Handelsbilanz, this.Verprobung.Stichtag));
        }

        private void bilanzSbButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.Verprobung == null) { return; }
            // Keeps mandant, Wirtschaftsjahr and Stichtag but replaces the type with Steuerbilanz.
            this.OnLoadSaldenverprobung(new LoadSaldenverprobungEventArgs(this.Verprobung.MandantId, this.Verprobung.Wirtschaftsjahr, BuchungBilanzTypen.Steuerbilanz, this.Verprobung.Stichtag));
        }

        private void OnLoadSaldenverprobung(LoadSaldenverprobungEventArgs e)
        {
            // With no subscriber attached, load requests are silently dropped.
            this.LoadSaldenverprobung?.Invoke(this, e);
        }

        private void bilanzAbbrechenButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling the Bilanz selection closes the whole window, and OnClosed then clears
            // Verprobung.
            this.Close();
        }
        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Invoke PropertyChanged
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Every notification in this class goes through here, each with the name of one
            // property.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
