/*
 * Wraps one booking for a correction view: it builds a display number from the booking and its
 * main booking, keeps correction items in a list that the UI can only read, and raises change
 * notifications when items are added. IsBusy counts nested busy requests instead of storing a
 * flag.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.Sondermeldungen.ViewModels
{
    internal sealed class OSSBuchungKorrekturModel : INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Depth of nested busy requests; IsBusy reports true while this is above zero.
        /// </summary>
        private int isBusy;

        private readonly ObservableCollection<OSSBuchungKorrekturItemModel> korrekturen;
        #endregion


        #region Constructors
        internal OSSBuchungKorrekturModel(BuchungBilanzBase buchung)
        {
            this.Buchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
            // The read-only wrapper exposes the same backing collection, so items added through
            // korrekturen show up at once in bindings to Korrekturen.
            this.Korrekturen = new ReadOnlyObservableCollection<OSSBuchungKorrekturItemModel>(this.korrekturen = new ObservableCollection<OSSBuchungKorrekturItemModel>());
            // With the main booking loaded the text reads "main / own", e.g. main 12 and own 3
            // give "12 / 3"; with only a non-zero HauptBuchungId the main number is not available,
            // so it falls back to "Teilbuchung 3".
            if (this.Buchung.HauptBuchung != null)
            {
                this.BuchungNr = $"{this.Buchung.HauptBuchung.Nummer} / {this.Buchung.Nummer}";
            }
            else if (this.Buchung.HauptBuchungId != 0L)
            {
                this.BuchungNr = $"Teilbuchung {this.Buchung.Nummer}";
            }
            else
            {
                this.BuchungNr = $"{this.Buchung.Nummer}";
            }
        }
        #endregion


        #region Properties
        internal BuchungBilanzBase Buchung { get; }
        #endregion


        #region Busy
        public bool IsBusy
        {
            get => this.isBusy > 0;

            internal set
            {
                // A false at zero is ignored, so the counter never goes negative; every true must
                // be matched by one false to clear IsBusy.
                if (value || (this.isBusy > 0))
                {
                    this.isBusy += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusy));
                }
            }
        }
        #endregion


        public string BuchungNr { get; }

        public bool HasKorrekturen => this.Korrekturen.Count > 0;

        public ReadOnlyObservableCollection<OSSBuchungKorrekturItemModel> Korrekturen { get; private set; }

        internal void AddKorrektur(OSSBuchungKorrekturItemModel item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            this.korrekturen.Add(item);
            // HasKorrekturen is computed from the count and is not a stored value, so it needs its
            // own notification after each add.
            this.OnPropertyChanged(nameof(this.Korrekturen));
            this.OnPropertyChanged(nameof(this.HasKorrekturen));
        }


        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
