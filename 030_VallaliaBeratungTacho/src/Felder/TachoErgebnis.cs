using System.ComponentModel;

namespace Vallalia.Beratung.Tacho.Felder
{
    /// <summary>
    /// Enthaelt die Werte die fuer den Ergebnis-Bereich des Tachos verwendet werden.
    /// </summary>
    public class TachoErgebnis : INotifyPropertyChanged
    {
        #region Private Felder

        private decimal aktJahr;
        private decimal vorjahr;
        private bool displayErgebnis;
        #endregion

        #region Internal Felder
        /// <summary>
        /// Keys in the stored file. "D" also occurs in other sections, and ReadString keeps them
        /// apart by section. Changing a value means existing files lose that field.
        /// </summary>
        internal const string Title = "Erg";
        internal const string TitleAktJahr = "A";
        internal const string TitleVorjahr = "V";
        internal const string TitleDisplay = "D";
        #endregion

        #region Construktors
        /// <summary>
        /// Initialisiert eine neue Instanz der TachoErgebnis Klasse
        /// </summary>
        internal TachoErgebnis()
        {
            // A new instance shows the result area until DisplayErgebnis is cleared.
            displayErgebnis = true;
        }
        #endregion

        #region Eigenschaften

        /// <summary>
        /// Ergebnis im aktuellen Jahr. 
        /// </summary>
        public decimal AktJahr
        {
            get { return aktJahr; }
            set
            {
                // PropertyChanged fires only on an actual change, so assigning the same value
                // again raises no event.
                if (aktJahr != value)
                {
                    aktJahr = value;
                    this.OnPropertyChanged("AktJahr");
                }
            }
        }

        /// <summary>
        /// Ergebnis im Vorjahr. 
        /// </summary>
        public decimal Vorjahr
        {
            get { return vorjahr; }
            set { if (vorjahr != value)
                {
                    vorjahr = value;
                    this.OnPropertyChanged("Vorjahr");
                }
            }
        }


        /// <summary>
        /// Flag, ob die TachoErgebnis-Felder angezeigt werden sollen.  
        /// </summary>
        public bool DisplayErgebnis
        {
            get { return displayErgebnis; }
            set
            {
                if (displayErgebnis != value)
                {
                    displayErgebnis = value;
                    this.OnPropertyChanged("DisplayErgebnis");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Wird ausgelöst, wenn einer der Eigenschaftswerte geändert wird.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Löst das PropertyChanged-Ereignis aus.
        /// </summary>
        /// <param name="propertyName">Name of property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Löst das PropertyChanged-Ereignis aus.
        /// </summary>
        /// <param name="e">Ereignisdaten.</param>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        #endregion
    }
}
