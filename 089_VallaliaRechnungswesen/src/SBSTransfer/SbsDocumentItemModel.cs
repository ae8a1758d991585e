namespace Vallalia.Rechnungswesen.SBSTransfer
{
    using DrariRia;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Model für einen SBS-Beleg,
    /// enthält sowohl Buchungsbeträge, als auch Buchungstexte bzw. Fehler beim Buchungstext generieren.
    /// </summary>
    [Serializable]
    public sealed class SbsDocumentItemModel : INotifyPropertyChanged
    {
        private string _errorDefaultText;
        private string _errorBuchenText;
        private ExternBuchungArgs _externBuchung;

        /// <summary>
        /// Konto-Nummer.
        /// </summary>
        public long KontoNr { get; internal set; }

        /// <summary>
        /// Gegenkonto-Nummer.
        /// </summary>
        public long GegenKontoNr { get; internal set; }

        /// <summary>
        /// Betrag.
        /// </summary>
        public decimal Betrag { get; internal set; }

        /// <summary>
        /// Soll/Haben-Kennzeichen.
        /// </summary>
        public SollHabenKennzeichen SollHaben { get; internal set; }

        /// <summary>
        /// Belegnummer.
        /// </summary>
        public string BelegNummer { get; internal set; }

        /// <summary>
        /// Gibt es Fehler beim Ermitteln der Buchungstex-Definition?
        /// </summary>
        public bool HasErrorDefault => !String.IsNullOrEmpty(this.ErrorDefaultText);

        /// <summary>
        /// Property-Member
        /// </summary>
        public String ErrorDefaultText
        {
            get => this._errorDefaultText;
            set
            {
                // Strings are compared by value, but null and "" still count as different.
                // Switching between them raises all four events even though HasErrorDefault stays
                // false.
                if (value != this._errorDefaultText)
                {
                    this._errorDefaultText = value;
                    // HasErrorDefault, ErrorText and HasError are computed from this field, so
                    // they are announced too. A new derived property must be added here and in the
                    // ErrorBuchenText setter.
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(this.HasErrorDefault));
                    // ErrorText joins the non-empty texts, default text first. For example "A" and
                    // "B" give "A" and "B" on two lines, and a single text has no line break.
                    OnPropertyChanged(nameof(ErrorText));
                    OnPropertyChanged(nameof(this.HasError));
                }
            }
        }

        /// <summary>
        /// Gibt es Fehler beim Ermitteln des Buchungstextes?
        /// </summary>
        public bool HasErrorBuchen => !String.IsNullOrEmpty(this.ErrorBuchenText);

        /// <summary>
        /// Property-Member
        /// </summary>
        public String ErrorBuchenText
        {
            get => this._errorBuchenText;
            set
            {
                if (value != this._errorBuchenText)
                {
                    this._errorBuchenText = value;
                    OnPropertyChanged();
                    // This mirrors the ErrorDefaultText setter for the booking-text error.
                    OnPropertyChanged(nameof(this.HasErrorBuchen));
                    OnPropertyChanged(nameof(ErrorText));
                    OnPropertyChanged(nameof(this.HasError));
                }
            }
        }

        /// <summary>
        /// Gibt es Fehler ?
        /// </summary>
        public bool HasError => this.HasErrorBuchen || this.HasErrorDefault;

        /// <summary>
        /// Fehler-String zum anzeigen.
        /// </summary>
        public string ErrorText => String.Join(Environment.NewLine, new[] { this.ErrorDefaultText, this.ErrorBuchenText }.Where(x => !String.IsNullOrEmpty(x)).ToArray());

        /// <summary>
        /// Kostenstellen-Nummer.
        /// </summary>
        public long KostenStelleNr { get; internal set; }

        /// <summary>
        /// Kostenträger-Nummer.
        /// </summary>
        public long KostenTraegerNr { get; internal set; }

        /// <summary>
        /// Menge.
        /// </summary>
        public decimal Menge { get; internal set; }

        /// <summary>
        /// Buchungsdatum.
        /// </summary>
        public DateTime BelegDatum { get; internal set; }

        /// <summary>
        /// Buchungstext.
        /// </summary>
        public string BuchungText { get; internal set; }

        /// <summary>
        /// Property-Member
        /// </summary>
        public ExternBuchungArgs ExternBuchung
        {
            get => this._externBuchung;
            set
            {
                // Nothing else is derived from ExternBuchung, so only its own name is announced.
                if (value != this._externBuchung)
                {
                    this._externBuchung = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Property-Changed-Event-Handler Member
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property-Changed-Event
        /// </summary>
        /// <param name="propertyName">Name des Property der sich geändert hat.</param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
