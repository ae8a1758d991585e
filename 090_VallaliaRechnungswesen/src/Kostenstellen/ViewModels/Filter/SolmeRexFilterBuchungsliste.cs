namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels.Filter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Data;
    using Vallalia.Common.Ui;

    /// <summary>
    /// Filter der Buchungsliste im Kostenstellen-Fenster: ein Suchtext über Nummer, Belegnummer, Buchungstext und die
    /// Anzeige-Nummern von Konto, Kostenstelle und Kostenträger.
    /// </summary>
    internal class SolmeRexFilterBuchungsliste : INotifyPropertyChanged
    {
        private readonly WindowBaseExt window;
        private string? suchtext;

        public SolmeRexFilterBuchungsliste(WindowBaseExt window)
        {
            this.window = window ?? throw new ArgumentNullException(nameof(window));
        }

        public string? Suchtext
        {
            get => suchtext;
            set
            {
                if (suchtext != value)
                {
                    suchtext = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Suchtext)));
                }
            }
        }

        /// <summary>
        /// Setzt den Filter zurück, ohne <see cref="PropertyChanged"/> auszulösen.
        /// </summary>
        public void Reset()
        {
            suchtext = null;
        }

        /// <summary>
        /// Wendet den Filter auf die Ansicht der Liste an; <paramref name="direct"/> sofort, sonst im Fenster-Thread.
        /// </summary>
        public void FilterView(IEnumerable<SolmerexBuchung> buchungen, bool direct)
        {
            void Apply()
            {
                var view = CollectionViewSource.GetDefaultView(buchungen);
                if (view == null)
                    return;
                view.Filter = string.IsNullOrWhiteSpace(suchtext) ? null : (Predicate<object>)(x => x is SolmerexBuchung b && Matches(b, suchtext!.Trim()));
            }
            if (direct || window.Dispatcher.CheckAccess())
                Apply();
            else
                window.Dispatcher.Invoke(Apply);
        }

        internal static bool Matches(SolmerexBuchung buchung, string text)
        {
            foreach (var feld in new[] { buchung.Nummer.ToString(), buchung.Belegnummer, buchung.Buchungstext,
                buchung.DisplayQuelleKontoNr, buchung.DisplayZielKontoNr, buchung.DisplayQuelleSolmeRexNr, buchung.DisplayZielSolmeRexNr,
                buchung.DisplayQuelleKTrNr, buchung.DisplayZielKTrNr })
            {
                if (feld != null && feld.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    return true;
            }
            return false;
        }

        public event PropertyChangedEventHandler? PropertyChanged;
    }
}
