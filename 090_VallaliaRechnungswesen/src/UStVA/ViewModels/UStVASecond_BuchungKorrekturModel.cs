using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.UStVA.ViewModels
{
    /// <summary>
    /// ViewModel für gebuchte UStVA-Korrekturen
    /// (Hierbei wird von einer in Eingangsliste gemeldeten Buchung
    ///  ausgehend, nach Korrekturen gesucht, d.h. anders demnach
    ///  als bei UStVASecond_Buchung suche von Sammelbuchung ausgehend
    ///  Korrekturen)
    /// </summary>
    sealed internal class UStVASecond_BuchungKorrekturModel: INotifyPropertyChanged
    {
        #region Fields

        private int isBusy;
        private readonly ObservableCollection<UStVASecond_BuchungKorrekturItemModel> korrekturen;

        #endregion

        #region Constructors

        internal UStVASecond_BuchungKorrekturModel(BuchungBilanzBase buchung)
        {
            if (buchung == null) throw new ArgumentNullException("buchung");

            Buchung  = buchung;
            // The private list is assigned inside the wrapper construction, and the read-only view
            // follows it live, so items can only enter through AddKorrektur.
            Korrekturen = new ReadOnlyObservableCollection<UStVASecond_BuchungKorrekturItemModel>(korrekturen = new ObservableCollection<UStVASecond_BuchungKorrekturItemModel>());

            // A loaded main booking gives "main / part", e.g. main 100 and part 7 show "100 / 7".
            // An id without a loaded main booking gives "Teilbuchung 7", and id 0 means there is
            // no main booking.
            if (Buchung.HauptBuchung != null)
            {
                BuchungNr = string.Format("{0} / {1}", Buchung.HauptBuchung.Nummer, Buchung.Nummer); 
            }
            else if (Buchung.HauptBuchungId != 0)
            {
                BuchungNr = string.Format("Teilbuchung {0}", Buchung.Nummer); 
            }
            else
            {
                BuchungNr = string.Format("{0}", Buchung.Nummer); 
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Die Buchung
        /// </summary>
        internal BuchungBilanzBase Buchung
        {
            get;
        }

        /// <summary>
        /// Gibt an, ob die Model Korrekturen Items gerade bearbeitet.
        /// Dabei wird der int-Wert von isBusy schlicht um eins erhöht
        /// oder um eins vermindert
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return isBusy > 0;
            }
            internal set
            {
                // Counter, not flag: true adds one, false subtracts one only while above zero, so
                // extra false calls are ignored and the count never goes negative. Example: true,
                // true, false leaves 1, so it is still busy.
                if (value == true || isBusy > 0)
                {
                    isBusy += value == true ? 1 : -1;
                    // Raised on every counted step, even when the bool result stays the same.
                    OnPropertyChanged("IsBusy");
                }
            }
        }
        
        /// <summary>
        /// Buchungsnummer
        /// </summary>
        public string BuchungNr
        {
            get;
        }

        /// <summary>
        /// Gibt an, ob Korrekturen zur Verfügung stehen
        /// </summary>
        public bool HasKorrekturen
        {
            get 
            {
                return Korrekturen.Count > 0;
            }
        }

        /// <summary>
        /// Die Korrekturen
        /// </summary>
        public ReadOnlyObservableCollection<UStVASecond_BuchungKorrekturItemModel> Korrekturen
        {
            get;
            private set;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Fügt die Korrektur in die Korrekturen-Liste hinzu
        /// </summary>
        /// <param name="item"></param>
        internal void AddKorrektur(UStVASecond_BuchungKorrekturItemModel item)
        {
            if (item == null) throw new ArgumentNullException("item");
            korrekturen.Add(item);
            // HasKorrekturen is derived from Count and has no setter of its own, so it must be
            // announced here after every add.
            OnPropertyChanged("Korrekturen");
            OnPropertyChanged("HasKorrekturen");
        }

        #endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;
 
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }
}
