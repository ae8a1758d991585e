namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using DrariRia;
    using Vallalia.Common.Ui;
    using Vallalia.Common.Ui.Controls;

    /// <summary>
    /// Gemeinsame Basis der Kostenstellen-Fenster: hält Fenster, Management, Mandant und Wirtschaftsjahr, die Auswertung
    /// (Bwa) und die geladenen Kostenstellenwerte je Konto, Kostenstelle und Kostenträger.
    /// </summary>
    internal abstract class SolmeRexBuchhaltungBaseModel : INotifyPropertyChanged, IDisposable
    {
        private readonly Dictionary<(long, long?, long?), decimal?> werte = new Dictionary<(long, long?, long?), decimal?>();

        protected SolmeRexBuchhaltungBaseModel(WindowBaseExt window)
        {
            Window = window ?? throw new ArgumentNullException(nameof(window));
        }

        public WindowBaseExt Window { get; }

        public SolmerexBuchhaltungBaseManagement Management { get; private set; } = null!;

        public Mandant Mandant => Management?.Mandant!;

        public Wirtschaftsjahr Wirtschaftsjahr => Management?.Wirtschaftsjahr!;

        /// <summary>
        /// Die Auswertung mit der Auswahl (Konto) und den Einstellungen für Quelle und Ziel.
        /// </summary>
        public SolmerexBwaModel Bwa { get; private set; } = null!;

        public bool IsInitialized { get; private set; }

        public bool IsDisposed { get; private set; }

        public abstract string WindowTitle { get; }

        public void Initialize(SolmerexBuchhaltungBaseManagement management)
        {
            Management = management ?? throw new ArgumentNullException(nameof(management));
            Initializing();
            IsInitialized = true;
            OnPropertyChanged(nameof(IsInitialized));
        }

        protected virtual void Initializing()
        {
            Bwa = new SolmerexBwaModel();
            OnPropertyChanged(nameof(Bwa));
        }

        /// <summary>
        /// Lädt im Hintergrund den Wert des Kontos auf Kostenstelle/Kostenträger im Wirtschaftsjahr und ruft danach
        /// <paramref name="loaded"/> im Fenster auf; ein schon geladener Wert wird nicht neu geladen.
        /// </summary>
        internal void LoadWertKostenstelle(long kontoId, long? kostenstellenId, long? kostentraegerId, Action loaded)
        {
            var key = (kontoId, kostenstellenId, kostentraegerId);
            lock (werte)
            {
                if (werte.ContainsKey(key))
                {
                    loaded?.Invoke();
                    return;
                }
            }
            var wj = Wirtschaftsjahr;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var wert = Management.LoadWertKostenstelle(wj.Beginndatum, wj.Endedatum, kontoId, kostenstellenId, kostentraegerId, false);
                    lock (werte)
                    {
                        werte[key] = wert;
                    }
                }
                catch (Exception ex)
                {
                    Window.Dispatcher.Invoke(() => Window.MsgBox(ex));
                }
                finally
                {
                    Window.Dispatcher.Invoke(() =>
                    {
                        if (!IsDisposed)
                            loaded?.Invoke();
                    });
                }
            });
        }

        /// <summary>
        /// Der mit <see cref="LoadWertKostenstelle"/> geladene Wert; <c>null</c>, wenn er nicht geladen ist.
        /// </summary>
        internal decimal? GetWertKostenstelle(long kontoId, long? kostenstellenId, long? kostentraegerId)
        {
            lock (werte)
            {
                return werte.TryGetValue((kontoId, kostenstellenId, kostentraegerId), out var wert) ? wert : null;
            }
        }

        /// <summary>
        /// Verwirft die geladenen Werte (nach Buchen oder Löschen).
        /// </summary>
        protected void ClearBetraege()
        {
            lock (werte)
            {
                werte.Clear();
            }
        }

        /// <summary>
        /// Lädt die angezeigten Werte neu.
        /// </summary>
        protected virtual void CheckSetBetraege()
        {
        }

        /// <summary>
        /// Lädt Cache und Werte neu (nach einem Tabellen-Dialog).
        /// </summary>
        internal void Refresh()
        {
            Management.ClearCache();
            ClearBetraege();
            CheckSetBetraege();
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            Dispose(true);
            IsDisposed = true;
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
