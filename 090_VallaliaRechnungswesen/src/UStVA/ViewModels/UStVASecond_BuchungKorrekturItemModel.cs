using System;
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace Vallalia.Rechnungswesen.UStVA.ViewModels
{
    /// <summary>
    /// ViewModel für eine UStVA-Korrekturbuchung
    /// (Hierbei wird von einer in Eingangsliste gemeldeten Buchung
    ///  ausgehend, nach Korrekturen gesucht, d.h. anders demnach
    ///  als bei UStVASecond_Buchung suche von Sammelbuchung ausgehend
    ///  Korrekturen)
    /// </summary>
    sealed internal class UStVASecond_BuchungKorrekturItemModel
    {
        #region Fields

        private readonly ObservableCollection<UStVASecond_BuchungKorrekturItemKontoModel> konten;

        #endregion

        #region Constructors

        /// <summary>
        /// Only Konten is set up here. The other properties keep their defaults (null strings,
        /// DateTime.MinValue, false, null numbers) until the creator assigns them.
        /// </summary>
        internal UStVASecond_BuchungKorrekturItemModel()
        {

            // Same pattern as the outer model: the read-only view follows the private list, and
            // AddKonto is the only way to add an account.
            this.Konten = new ReadOnlyObservableCollection<UStVASecond_BuchungKorrekturItemKontoModel>(konten = new ObservableCollection<UStVASecond_BuchungKorrekturItemKontoModel>());
        }
        #endregion


        #region Properities

        /// <summary>
        /// Datum der Erstellung der UStVA-Korrekturbuchung
        /// </summary>
        public DateTime ErstelltAm
        {
            get;
            internal set;
        }

        /// <summary>
        /// Monat/Jahr der VA
        /// </summary>
        public string VAMonatJahr
        {
            get;
            internal set;
        }

        /// <summary>
        /// Datum der UStVA-Korrekturbuchung
        /// </summary>
        public DateTime Datum { get; internal set; }

        /// <summary>
        /// Umsatz 13b
        /// </summary>
        public string Kz13B
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gibt an, ob zur Meldung im Rahmen der Zusammenfassenden Meldung
        /// bestimmt ist.
        /// </summary>
        public bool IstGemeldetZM
        {
            get;internal set;
        }

        /// <summary>
        /// Gibt an, ob zur Meldung im Rahmen der Umsatzsteuer-Voranmeldung
        /// bestimmt ist.
        /// </summary>
        public bool IstGemeldetUStVA
        {
            get;
            internal set;
        }

        /// <summary>
        /// Status der Buchung: ob zur Meldung bestimmt oder bereits gemeldet.
        /// Ist nur um-/eingeschränkt aussagekräftig, da nur ungescannte
        /// Buchungen gebucht werden können und weil ZM- und UStVA-Meldungen
        /// zeitlich auseinanderliegen können
        /// </summary>
        public UStVASecondKorrekturstatuse Korrekturstatus
        {
            get;
            internal set;
        }

        /// <summary>
        /// Die UStVA Minderungs-Kennzahl (wenn vorhanden).
        /// </summary>
        public int? UStVAMinderungKz
        {
            get;
            internal set;
        }

        public int? StsNr
        {
            get;
            internal set;
        }

        /// <summary>
        /// USt-Id im Binnenmarkt
        /// </summary>
        public string IdNummerBinnenmarkt
        {
            get;
            internal set;
        }

        /// <summary>
        /// Die Konten der Korrekturbuchung
        /// </summary>
        public ReadOnlyObservableCollection<UStVASecond_BuchungKorrekturItemKontoModel> Konten
        {
            get;
            private set;
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Fügt das Konto der Korrekturbuchung in die Kontenliste der Korrekturbuchung hinzu
        /// </summary>
        /// <param name="item"></param>
        internal void AddKonto(UStVASecond_BuchungKorrekturItemKontoModel item)
        {
            // Rejecting null keeps every entry in Konten non-null for the display.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            konten.Add(item);
            // The collection view already reports the add itself. This extra notice is for
            // listeners watching the property.
            this.OnPropertyChanged("Konten");
        }


        #endregion
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Only AddKonto raises this. The property setters notify nobody, so values should be set
        /// before the item is shown.
        /// </summary>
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
