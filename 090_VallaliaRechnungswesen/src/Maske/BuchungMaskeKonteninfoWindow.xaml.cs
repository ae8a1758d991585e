/*
 * Shows the info texts of a booking's account and counter-account in a window that binds to its
 * own properties. ShowBuchungKonteninfos loads both accounts through the passed management and
 * fills four properties that raise change notifications. It then shows the window only if at least
 * one account has info text, and picks a tab. The requested field is remembered, so a call without
 * a field keeps steering to the same tab. Once the window is closed, IsClosed makes further calls
 * do nothing.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Interaction logic for BuchungMaskeKonteninfoWindow.xaml
    /// </summary>
    internal partial class BuchungMaskeKonteninfoWindow : Window, INotifyPropertyChanged
    {
        string kontoDisplay;
        string kontoInfo;
        string gegenkontoDisplay;
        string gegenkontoInfo;

        /// <summary>
        /// Field from the previous call, used when a later call passes no field; it is written at
        /// the end of every call that isn't ignored.
        /// </summary>
        private BuchungMaskeControlFields? lastShowField;

        public BuchungMaskeKonteninfoWindow()
        {
            InitializeComponent();
            // Stays hidden until a call finds info text on at least one side.
            Visibility = Visibility.Collapsed;
            // XAML bindings resolve against this window's own properties.
            DataContext = this;
        }

        public bool IsClosed { get; private set; }

        public IBuchungMaskeBaseManagement? LastManagement { get; private set; }

        public String WindowTitle => "Konteninformationen";

        public string? KontoDisplay
        {
            get => kontoDisplay;
            set
            {
                if (kontoDisplay != value)
                {
                    kontoDisplay = value;
                    OnPropertyChanged(nameof(KontoDisplay));
                }
            }
        }

        public string? KontoInfo
        {
            get => kontoInfo;
            set
            {
                if (kontoInfo != value)
                {
                    kontoInfo = value;
                    OnPropertyChanged(nameof(KontoInfo));
                    // KontoVisible is derived from KontoInfo and has no setter, so its change must
                    // be raised here as well.
                    OnPropertyChanged(nameof(KontoVisible));
                }
            }
        }

        public bool KontoVisible => !String.IsNullOrEmpty(KontoInfo);

        public string? GegenkontoDisplay
        {
            get => gegenkontoDisplay;
            set
            {
                if (gegenkontoDisplay != value)
                {
                    gegenkontoDisplay = value;
                    OnPropertyChanged(nameof(GegenkontoDisplay));
                }
            }
        }

        public string? GegenkontoInfo
        {
            get => gegenkontoInfo;
            set
            {
                if (gegenkontoInfo != value)
                {
                    gegenkontoInfo = value;
                    OnPropertyChanged(nameof(GegenkontoInfo));
                    OnPropertyChanged(nameof(GegenkontoVisible));
                }
            }
        }

        public bool GegenkontoVisible => !String.IsNullOrEmpty(GegenkontoInfo);

        public void ShowBuchungKonteninfos(IBuchungMaskeBaseManagement? management, BuchungMaskeControlFields? showField)
        {
            // After OnClosed, calls return early and lastShowField is left unchanged.
            if (IsClosed)
                return;
            LastManagement = management;
            // With no management or no booking, the four texts are cleared but Visibility is not
            // touched.
            if (management?.Buchung == null)
            {
                KontoDisplay = null;
                KontoInfo = null;
                GegenkontoDisplay = null;
                GegenkontoInfo = null;
            }
            else
            {
                var buchung = management.Buchung;
                Dictionary<long, Konto> ktos = new Dictionary<long, Konto>();
                // Zero ids are dropped and duplicates merged, so KontoId 5 with GKontoId 5 yields
                // [5], and KontoId 0 with GKontoId 7 yields [7].
                var kids = new long[] { buchung.KontoId, buchung.GKontoId }.Where(x => x != 0).Distinct().ToList();
                if (kids.Count > 0)
                {
                    ktos = management.Management.CheckLoadKonten(kids, false);
                }
                // An id missing from ktos, including 0, gives null display and null info for that
                // side.
                getKontoInfo(buchung.KontoId, ktos, out var dispKonto, out var infKonto);
                KontoDisplay = dispKonto;
                KontoInfo = infKonto;
                getKontoInfo(buchung.GKontoId, ktos, out var dispGKonto, out var infGKonto);
                GegenkontoDisplay = dispGKonto;
                GegenkontoInfo = infGKonto;
                // Builds the display as number, a dash and the designation.
                void getKontoInfo(long id, Dictionary<long, Konto> ktos, out string? disp, out string? inf)
                {
                    if (!ktos.TryGetValue(id, out var konto))
                    {
                        disp = null;
                        inf = null;
                        return;
                    }
                    disp = null;
                    if (konto is Sachkonto sk)
                    {
                        // Sachkonto numbers depend on the chart of accounts, using 0 when there is
                        // none; an empty result falls back to the account's own Nummer in
                        // parentheses, e.g. "(4400)".
                        disp = sk.GetKontonummer(management.Management.Wirtschaftsjahr.Kontenplan?.Nummer ?? 0);
                        if (String.IsNullOrEmpty(disp))
                            disp = $"({konto.Nummer})";
                    }
                    else
                        disp = konto.Nummer;
                    // Appended for every found account, so a null number still gives "-" followed
                    // by the designation.
                    disp += $"-{konto.BezeichnungFibu}";
                    inf = konto?.Konteninfo;

                }
                // Collapsed only when both info texts are null or empty.
                if (String.IsNullOrEmpty(KontoInfo) && String.IsNullOrEmpty(GegenkontoInfo))
                {
                    Visibility = Visibility.Collapsed;
                }
                else
                {
                    Visibility = Visibility.Visible;
                    // A null field falls back to the remembered one, and that value is stored
                    // again below.
                    if (!showField.HasValue)
                        showField = lastShowField;
                    // The requested tab wins only if its side has info; otherwise the
                    // counter-account tab is preferred, then the account tab.
                    if (showField == BuchungMaskeControlFields.Konto && KontoVisible && kontoTab != null)
                    {
                        kontoTab.IsSelected = true;
                    }
                    else if (showField == BuchungMaskeControlFields.GKonto && GegenkontoVisible && gegenkontoTab != null)
                    {
                        gegenkontoTab.IsSelected = true;
                    }
                    else if (GegenkontoVisible && gegenkontoTab != null)
                    {
                        gegenkontoTab.IsSelected = true;
                    }
                    else if (KontoVisible && kontoTab != null)
                    {
                        kontoTab.IsSelected = true;
                    }
                }
            }
            lastShowField = showField;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // The guard makes repeated close notifications run the cleanup only once; dropping
            // LastManagement releases the reference.
            if (!IsClosed)
            {
                LastManagement = null;
                IsClosed = true;
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
